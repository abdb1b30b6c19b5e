// Stand-in for the tk2d toolkit's layout container sizer: a component with no layout to do here.
using UnityEngine;

public class tk2dUILayoutContainerSizer : MonoBehaviour
{
}
