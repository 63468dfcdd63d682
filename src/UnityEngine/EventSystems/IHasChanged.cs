/*
 * Declares an event-system handler contract whose implementers receive a parameterless
 * onHasChanged callback.
 */
namespace UnityEngine.EventSystems {
    public interface IHasChanged : IEventSystemHandler {
        void onHasChanged();
    }
}
