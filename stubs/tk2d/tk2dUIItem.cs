// Stand-in for the tk2d toolkit's UI button: a click sends its message to its target, with the item as argument.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = string.Empty;

	/// <summary>
	/// What a press and release on the button does: the named message goes to the target object.
	/// </summary>
	public void SimulateClick()
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
		{
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
		}
	}
}
