/*
 * Reads the Animation component of the assigned Character object when this component awakes.
 */
using UnityEngine;

namespace Game
{
	public class CharacterAnimationSpeed : MonoBehaviour
	{
		[SerializeField]private GameObject Character;

		void Awake()
		{
			Animation CurrentAnimation = Character.GetComponent<Animation>();
		}
	}
}
