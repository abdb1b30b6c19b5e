// Stand-in for the tk2d toolkit's base sprite: keeps its colour, no rendering.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] private Color m_color = Color.white;

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}
}
