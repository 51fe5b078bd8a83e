using System;
using System.Drawing;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// An entry of a toolbar or of a drop-down menu.
    /// </summary>
    public abstract class MyCommandBase
    {
        public string Caption { get; set; }
        public Image LargeGlyph { get; set; }
        public Image SmallGlyph { get; set; }
        public bool IsEnabled { get; set; } = true;
        public Action Action { get; protected set; }

        public void Execute()
        {
            if (IsEnabled && Action != null)
            {
                Action();
            }
        }
    }

    /// <summary>
    /// A toolbar button.
    /// </summary>
    public class MyCommand : MyCommandBase
    {
        public MyCommand(Action execute, bool canExecute)
        {
            Action = execute;
            IsEnabled = canExecute;
        }
    }

    /// <summary>
    /// How an entry of a drop-down is shown or what it acts on.
    /// </summary>
    public enum MyParentCommandType
    {
        Standard,
        DropDown,
        Form,
        Ok,
        Print,
        Selected,
        SetType,
        SyncServer
    }

    /// <summary>
    /// An entry of a drop-down; one with a colour and no action is a legend entry.
    /// </summary>
    public class MyParentCommand : MyCommandBase
    {
        public MyParentCommand(MyParentCommandType type, Action execute) : this(type, execute, true)
        {
        }

        public MyParentCommand(MyParentCommandType type, Action execute, bool canExecute)
        {
            Type = type;
            Action = execute;
            IsEnabled = canExecute;
        }

        public MyParentCommand(MyParentCommandType type, Action execute, Color color) : this(type, execute, true)
        {
            Color = color;
        }

        public MyParentCommandType Type { get; private set; }
        public Color Color { get; private set; }
    }
}
