using System.Collections.ObjectModel;

namespace IS.DaldeNia.UI.Common.ViewModels.Controls
{
    /// <summary>
    /// One toolbar: its commands in display order.
    /// </summary>
    public class BarModel
    {
        public ObservableCollection<MyCommandBase> Commands { get; } = new ObservableCollection<MyCommandBase>();
    }

    /// <summary>
    /// A drop-down toolbar button holding sub-commands.
    /// </summary>
    public class MyGroupCommand : MyCommandBase
    {
        public ObservableCollection<MyCommandBase> Commands { get; } = new ObservableCollection<MyCommandBase>();
    }

    /// <summary>
    /// A sub-menu nested inside a drop-down.
    /// </summary>
    public class MyGroupInMenuCommand : MyCommandBase
    {
        public ObservableCollection<MyCommandBase> Commands { get; } = new ObservableCollection<MyCommandBase>();
    }
}
