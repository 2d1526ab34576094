using InControl;

/// <summary>
/// Menu controls that accept both players' keys, so either player can navigate.
/// </summary>
public class UIActions : PlayerActionSet {

   

    public UIActions() {

        //Set actions
        Up = CreatePlayerAction("Move Up");
        Down = CreatePlayerAction("Move Down");
        Left = CreatePlayerAction("Move Left");
        Right = CreatePlayerAction("Move Right");
        // Argument order is negative X, positive X, negative Y, positive Y.
        Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
        Select = CreatePlayerAction("Select");
        Back = CreatePlayerAction("Back");

        //Set Defaults
        SetDefaultValues();
    }



    /// <summary>
    /// Gets the up value of the input
    /// </summary>
    public PlayerAction Up { get; private set; }

    /// <summary>
    /// Gets the down value of the input
    /// </summary>
    public PlayerAction Down { get; private set; }

    /// <summary>
    /// Gets the left value of the input
    /// </summary>
    public PlayerAction Left { get; private set; }

    /// <summary>
    /// Gets the right value of the input
    /// </summary>
    public PlayerAction Right { get; private set; }

    /// <summary>
    /// Gets the movement value of the input
    /// </summary>
    public PlayerTwoAxisAction Move { get; private set; }

    /// <summary>
    /// Gets the select value of the input
    /// </summary>
    public PlayerAction Select { get; private set; }

    /// <summary>
    /// Gets the back value of the input
    /// </summary>
    public PlayerAction Back { get; private set; }

    /// <summary>
    /// Clearing first keeps repeated calls from stacking duplicate bindings.
    /// </summary>
    public void SetDefaultValues() {
        


        //Up action setup
        Up.ClearBindings();
        Up.AddDefaultBinding(InputControlType.LeftStickUp);
        Up.AddDefaultBinding(InputControlType.DPadUp);
        Up.AddDefaultBinding(Key.W);
        Up.AddDefaultBinding(Key.UpArrow);

        //Down action setup
        Down.ClearBindings();
        Down.AddDefaultBinding(InputControlType.LeftStickDown);
        Down.AddDefaultBinding(InputControlType.DPadDown);
        Down.AddDefaultBinding(Key.S);
        Down.AddDefaultBinding(Key.DownArrow);

        //Left action setup
        Left.ClearBindings();
        Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        Left.AddDefaultBinding(InputControlType.DPadLeft);
        Left.AddDefaultBinding(Key.A);
        Left.AddDefaultBinding(Key.LeftArrow);

        //Right action setup
        Right.ClearBindings();
        Right.AddDefaultBinding(InputControlType.LeftStickRight);
        Right.AddDefaultBinding(InputControlType.DPadRight);
        Right.AddDefaultBinding(Key.D);
        Right.AddDefaultBinding(Key.RightArrow);

        //Select action setup
        Select.ClearBindings();
        Select.AddDefaultBinding(InputControlType.Action1);
        Select.AddDefaultBinding(Key.F);
        Select.AddDefaultBinding(Key.P);

        //Back action setup
        Back.ClearBindings();
        Back.AddDefaultBinding(InputControlType.Action2);
        Back.AddDefaultBinding(Key.G);
        // G/O and F/P mirror the players' attack and move keys, so they also mean back and select
        // in menus.
        Back.AddDefaultBinding(Key.O);
        Back.AddDefaultBinding(Key.Escape);
    }
}
