/*
 * Base MonoBehaviour for views; subclasses may override its empty Update.
 */
using UnityEngine;
using Quarafen.Pikachu.Manager;

namespace Quarafen.Pikachu.View
{
	public class BaseView :MonoBehaviour
	{

		public virtual void Update ()
		{
		}



	}
}
