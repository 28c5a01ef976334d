/*
 * Empty subclass of BaseView that adds no members.
 */
using UnityEngine;

namespace Quarafen.Pikachu.View.Holder{
	public class BaseViewHolder : BaseView {
	}
}
