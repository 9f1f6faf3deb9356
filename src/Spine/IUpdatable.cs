/*
 * Spine contract for anything advanced by a parameterless Update call.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
