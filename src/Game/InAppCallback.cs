/*
 * Connects the store buttons to Unibiller purchasing and turns completed purchases into remnant
 * rewards. Start attaches the biller event handlers, initialises Unibiller and caches its
 * purchasable items in items. The button handlers store the clicked ItemsSettings in ItemInfo,
 * then either play a Pokkt video or call PurchaseItem, which uses the item number as an index into
 * items. When onPurchased fires, FindItemSettings maps the bought item back to an ItemsSettings
 * and SuccessfullyPurchased dispatches SAVE_ACQUIRED_REMNANTS with a four-slot array. ItemInfo is
 * the state that links a selection to its reward, and items must be filled by Start before any
 * purchase call.
 */
using System;
using UnityEngine;

namespace Game
{
    public class InAppCallback : MonoBehaviour
    {
        private const string STORED_REMNANT = "StoredRemnant_";

        private string debugMsg = string.Empty;

        [SerializeField]
        private GameObject PokktButton;

        [SerializeField]
        private tk2dUILayoutContainerSizer Container;

        private int selectedItemIndex = 0;
        private PurchasableItem[] items;

        private ItemsSettings ItemInfo;

        private string debugMessage;
        private string debugMessage2;

        #region Methods

        void Start()
        {
            GameSignals.DISABLE_FREE_GEMS_IAP.AddListener(DisableObject);

            // If the inventory resource is missing, the object is deactivated before any biller
            // handler is attached, and items is left null.
            if (Resources.Load("unibillInventory.json") == null)
            {

                Debug.Log("You must define your purchasable inventory within the inventory editor!");
                gameObject.SetActive(false);
                debugMessage2 = "ERRRRRRR";
                return;

            }

            Unibiller.onBillerReady += onBillerReady;
            Unibiller.onTransactionsRestored += onTransactionsRestored;
            Unibiller.onPurchaseCancelled += onCancelled;
            Unibiller.onPurchaseFailed += onFailed;
            Unibiller.onPurchaseCompleteEvent += onPurchased;
            Unibiller.onPurchaseDeferred += onDeferred;
            Unibiller.Initialise(null);
            // Read right after Initialise; PurchaseItem and MatchesItem index this array by each
            // entry's item number.
            items = Unibiller.AllPurchasableItems;
        }

        private void OnDestroy()
        {
            GameSignals.DISABLE_FREE_GEMS_IAP.RemoveListener(DisableObject);
        }

        private void onBillerReady(UnibillState state)
        {
            Debug.Log("onBillerReady:" + state);
            int tempIndex = 0;
            // Each reported biller error is appended to debugMessage2 and also logged.
            foreach (var error in Unibiller.Errors)
            {
                debugMessage2 += error + "\n" + tempIndex;
                Debug.LogError("onBillerReady:" + Unibiller.Errors);

            }

        }

        private void onTransactionsRestored(bool success)
        {
            Debug.Log("Transactions restored.");
        }

        private void onPurchased(PurchaseEvent e)
        {
            Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
            // A null result means nothing is granted and ItemInfo keeps its earlier value.
            ItemsSettings purchasedInfo = FindItemSettings(e.PurchasedItem);
            if (purchasedInfo == null)
            {
                Debug.LogError("No store entry for purchased item: " + e.PurchasedItem.Id);
                return;
            }
            // Overwritten so that SuccessfullyPurchased rewards the item that was actually bought,
            // even if another button was selected afterwards.
            ItemInfo = purchasedInfo;
            SuccessfullyPurchased();
        }

        /// <summary>
        /// Tries the current selection first, then scans every active ItemsSettings in the scene
        /// and returns the first match, or null if none matches.
        /// </summary>
        private ItemsSettings FindItemSettings(PurchasableItem item)
        {
            if (ItemInfo != null && MatchesItem(ItemInfo, item))
            {
                return ItemInfo;
            }
            foreach (ItemsSettings settings in FindObjectsOfType<ItemsSettings>())
            {
                if (MatchesItem(settings, item))
                {
                    return settings;
                }
            }
            return null;
        }

        /// <summary>
        /// POKKT entries never match, and an out-of-range item number fails the check instead of
        /// throwing. For example, item number 2 with five items matches only when items[2].Id
        /// equals the bought Id, while item number 7 returns false.
        /// </summary>
        private bool MatchesItem(ItemsSettings settings, PurchasableItem item)
        {
            int index = settings.getItemNumber();
            return settings.getItemType() != ItemsSettings.ItemType.POKKT
                && items != null && index >= 0 && index < items.Length
                && items[index].Id == item.Id;
        }

        public void TriggerSignalDispatch(tk2dUIItem source)
        {
            // Looks only at the clicked item's direct parent; if that parent has no ItemsSettings,
            // the method logs and returns with ItemInfo unchanged.
            ItemsSettings selectedObject = source.transform.parent.GetComponent<ItemsSettings>();
            if(selectedObject == null){
                Debug.LogError("Failed to get parent component of ItemsSettings.");
                return;
            }

            Debug.Log("Purchasing "+selectedObject.getItemType()+" "+selectedObject.getItemNumber());
            debugMessage = "Purchasing "+selectedObject.getItemType()+" "+selectedObject.getItemNumber();
            // Stored before the branch so that both the video path and the purchase path see the
            // selection.
            ItemInfo = selectedObject;

            if(selectedObject.getItemType() == ItemsSettings.ItemType.POKKT){
                PokktIntegration.Instance.PlayVideoFromIAP();
            }
            else{
                PurchaseItem();
            }

        }

        void OnGUI()
        {
        }

        public void TriggerShowPokktOffer(){
            Pokkt.PokktManager.GetPendingCoins();
        }
        private void onCancelled(PurchasableItem item)
        {
            Debug.Log("Purchase cancelled: " + item.Id);
        }

        private void onDeferred(PurchasableItem item)
        {
            Debug.Log("Purchase deferred blud: " + item.Id);
        }

        private void onFailed(PurchasableItem item)
        {
            debugMsg = "Purchase failed: " + item.Id;
            Debug.Log("Purchase failed: " + item.Id);
        }

        /// <summary>
        /// GetComponentInParent searches the button's own object and then its ancestors, and this
        /// path skips the POKKT branch and goes straight to PurchaseItem.
        /// </summary>
        public void OnClickedPurchase(tk2dUIItem button)
        {
            ItemInfo = button.GetComponentInParent<ItemsSettings>();
            PurchaseItem();
        }

        private void PurchaseItem()
        {
            // Requires ItemInfo to be set and items to be filled; the item number is used directly
            // as the array index.
            selectedItemIndex = ItemInfo.getItemNumber();
            Unibiller.initiatePurchase(items[selectedItemIndex],string.Empty);

            LocalizationState state = Common.Query.QuerySystem.Query<LocalizationState>("SetActiveLanguage");

        }

        private void SuccessfullyPurchased()
        {
            // Stays all zeros for any type other than BAG, CHEST or MINE, and the signal is still
            // dispatched.
            int[] gainedRemnants = new int[4] {0,0,0,0};

            switch (ItemInfo.getItemType()) 
            {

                case ItemsSettings.ItemType.BAG:

                    // Every slot gets the same value; a CHEST with value 50 gives {50,50,50,50}.
                    for (int i = 0; i < 4; i++)
                    {
                        gainedRemnants[i] = ItemInfo.getItemValue(); 
                    }

                    Analytics.GetInstance ().LogEvent ("Bag of Gems");

                    break;
                
                case ItemsSettings.ItemType.CHEST:

                    for (int i = 0; i < 4; i++)
                    {
                        gainedRemnants[i] = ItemInfo.getItemValue(); 
                    }

                    Analytics.GetInstance ().LogEvent ("Chest of Gems");

                    break;
                
                case ItemsSettings.ItemType.MINE:

                    for (int i = 0; i < 4; i++)
                    {
                        gainedRemnants[i] = ItemInfo.getItemValue(); 
                    }

                    Analytics.GetInstance ().LogEvent ("Gem Mine");


                    break;
                    
            }
            // Clears parameters left over from an earlier dispatch before the new array is
            // attached.
            GameSignals.SAVE_ACQUIRED_REMNANTS.ClearParameters();
            GameSignals.SAVE_ACQUIRED_REMNANTS.AddParameter("ScoreArray",gainedRemnants);
            GameSignals.SAVE_ACQUIRED_REMNANTS.Dispatch();
        }


        private void DisableObject(Common.Signal.ISignalParameters parameters)
        {
            // Hides the Pokkt button whenever DISABLE_FREE_GEMS_IAP is dispatched; the signal
            // parameters are ignored.
            PokktButton.SetActive(false);
        }

        //Check if the purchase of All-Remnant is currently in effect
        public bool isPermanentDoubleCoin(){
            // Reads the count for the fifth entry in items; any count of one or more returns true.
            int purchaseCount = Unibiller.GetPurchaseCount(items[4]);
            
            if(purchaseCount >= 1){
                //Double Remnants
                return true;
            } 
            return false;
        }

        #endregion
    }
}
