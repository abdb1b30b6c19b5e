/*
 * Holds inspector-set data for one store entry: an index into the purchasable inventory, a type
 * and a reward value, each exposed through a read-only getter.
 */
using UnityEngine;

public class ItemsSettings : MonoBehaviour {

    [SerializeField]
    private int _itemNumber;
    [SerializeField]
    private ItemType _itemtype;
    [SerializeField]
    private int _value;

    /// <summary>
    /// BAG, CHEST and MINE grant remnants on purchase, and POKKT plays a video instead of starting
    /// a purchase.
    /// </summary>
    public enum ItemType
    {
        BLUE,
        GREEN,
        YELLOW,
        RED,
        ALL,
        POKKT,
        BAG,
        CHEST,
        MINE
    }

    public int getItemNumber()
    {
        return _itemNumber;
    }

    public ItemType getItemType()
    {
        return _itemtype;
    }

    public int getItemValue(){
        return _value;
    }

}
