// Stand-in for the tk2d toolkit's text mesh: keeps its text, no rendering.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] private string m_text = string.Empty;

	public string text
	{
		get { return m_text; }
		set { m_text = value; }
	}

	public void SetText(string text)
	{
		m_text = text;
	}
}
