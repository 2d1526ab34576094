using UnityEngine;
using InControl;

public class UIInputManager : MonoBehaviour {
    //Internal reference to list of input actions for the UI
    private UIActions _actions;

    private void OnEnable() {
        // A new action set each enable is paired with Destroy on disable, so action sets do not
        // pile up.
        _actions = new UIActions();

        // Without an InControlInputModule the actions still exist but drive no UI.
        var inputModule = GetComponent<InControlInputModule>();
        if (inputModule != null) {
            inputModule.SubmitAction = _actions.Select;
            inputModule.CancelAction = _actions.Back;
            inputModule.MoveAction = _actions.Move;
        }
    }

    //When the object is disabled, destroy the actions
    private void OnDisable() {
        DestroyActions();
    }

    /// <summary>
    /// Destroys the actions stored in this script
    /// </summary>
    private void DestroyActions() {
        _actions.Destroy();
    }
}
