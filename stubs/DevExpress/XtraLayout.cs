// Stand-in for DevExpress.XtraLayout and DevExpress.XtraLayout.Utils (DevExpress is not served here): a
// layout control that stacks its items' controls top to bottom, each after its caption, and hides the
// items whose visibility is Never.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility
    {
        Always,
        Never
    }
}

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// A scrolling panel that lays out the items of <see cref="Root"/> in one column: a group's
    /// caption, then its items; an item's caption at the left and its control after it.
    /// </summary>
    public class LayoutControl : Panel
    {
        internal const int Gap = 4;
        internal const int CaptionWidth = 150;

        private LayoutControlGroup _root;

        public LayoutControl()
        {
            AutoScroll = true;
            OptionsView = new OptionsView(this);
        }

        public OptionsView OptionsView { get; }

        public LayoutControlGroup Root
        {
            get { return _root; }
            set
            {
                _root = value;
                _root.Owner = this;
                PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_root != null)
            {
                var y = AutoScrollPosition.Y + Gap;
                _root.Arrange(this, ref y, true);
            }
        }
    }

    /// <summary>
    /// The layout control's options.
    /// </summary>
    public class OptionsView
    {
        private readonly LayoutControl _owner;
        private DefaultBoolean _isReadOnly = DefaultBoolean.Default;

        internal OptionsView(LayoutControl owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// True or False makes the editors held by the layout's items read-only or editable; Default
        /// leaves each editor as it is.
        /// </summary>
        public DefaultBoolean IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                _owner.PerformLayout();
            }
        }

        internal void Apply(Control control)
        {
            if (_isReadOnly == DefaultBoolean.Default)
            {
                return;
            }
            var readOnly = _isReadOnly == DefaultBoolean.True;
            switch (control)
            {
                case TextBoxBase text:
                    text.ReadOnly = readOnly;
                    break;
                case CheckEdit check:
                    check.AutoCheck = !readOnly;
                    break;
                case ComboBoxEdit combo:
                    combo.Enabled = !readOnly;
                    break;
            }
        }
    }

    /// <summary>
    /// An item of a layout: a caption, a width (0: the layout's width) and a visibility.
    /// </summary>
    public abstract class BaseLayoutItem
    {
        private LayoutControl _owner;
        private LayoutVisibility _visibility;
        private string _text;
        private Label _caption;

        public LayoutControlGroup Parent { get; internal set; }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                Update();
            }
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public LayoutVisibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                Update();
            }
        }

        internal LayoutControl Owner
        {
            get { return _owner ?? Parent?.Owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Lays the layout out again, so a change of this item shows.
        /// </summary>
        public void Update()
        {
            Owner?.PerformLayout();
        }

        /// <summary>
        /// Places this item at <paramref name="y"/> and moves <paramref name="y"/> below it; a hidden
        /// item (or one in a hidden group) hides its controls and takes no room.
        /// </summary>
        internal abstract void Arrange(LayoutControl owner, ref int y, bool shown);

        /// <summary>
        /// The caption's label, placed at the left of row <paramref name="y"/>; null without a caption.
        /// </summary>
        internal Label ArrangeCaption(LayoutControl owner, int y, bool shown, bool bold)
        {
            if (string.IsNullOrEmpty(_text))
            {
                if (_caption != null)
                {
                    _caption.Visible = false;
                }
                return null;
            }
            if (_caption == null)
            {
                _caption = new Label { AutoSize = false };
                if (bold)
                {
                    _caption.Font = new Font(owner.Font, FontStyle.Bold);
                }
                owner.Controls.Add(_caption);
            }
            _caption.Text = _text;
            _caption.Visible = shown;
            _caption.SetBounds(LayoutControl.Gap, y + 3, bold ? owner.ClientSize.Width - 2 * LayoutControl.Gap : LayoutControl.CaptionWidth, _caption.PreferredHeight);
            return _caption;
        }
    }

    /// <summary>
    /// An item holding one control.
    /// </summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        private Control _control;

        public Control Control
        {
            get { return _control; }
            set
            {
                _control = value;
                Update();
            }
        }

        internal override void Arrange(LayoutControl owner, ref int y, bool shown)
        {
            shown = shown && Visibility == LayoutVisibility.Always;
            var caption = ArrangeCaption(owner, y, shown, false);
            if (_control != null)
            {
                if (_control.Parent != owner)
                {
                    owner.Controls.Add(_control);
                }
                owner.OptionsView.Apply(_control);
                _control.Visible = shown;
            }
            if (!shown)
            {
                return;
            }
            var x = LayoutControl.Gap + (caption != null ? LayoutControl.CaptionWidth + LayoutControl.Gap : 0);
            var height = caption?.Height ?? 0;
            if (_control != null)
            {
                var right = Width > 0 ? LayoutControl.Gap + Width : owner.ClientSize.Width - LayoutControl.Gap;
                _control.SetBounds(x, y, Math.Max(right - x, LayoutControl.Gap), _control.Height);
                height = Math.Max(height, _control.Height);
            }
            y += height + LayoutControl.Gap;
        }
    }

    /// <summary>
    /// Blank room of <see cref="BaseLayoutItem.Height"/> pixels.
    /// </summary>
    public class EmptySpaceItem : LayoutControlItem
    {
        internal override void Arrange(LayoutControl owner, ref int y, bool shown)
        {
            if (shown && Visibility == LayoutVisibility.Always)
            {
                y += Height;
            }
        }
    }

    /// <summary>
    /// A group of items under an optional bold caption; hiding the group hides all its items.
    /// </summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup()
        {
            Items = new LayoutItemCollection(this);
        }

        public LayoutItemCollection Items { get; }

        internal override void Arrange(LayoutControl owner, ref int y, bool shown)
        {
            shown = shown && Visibility == LayoutVisibility.Always;
            var caption = ArrangeCaption(owner, y, shown, true);
            if (shown && caption != null)
            {
                y += caption.Height + LayoutControl.Gap;
            }
            foreach (var item in Items)
            {
                item.Arrange(owner, ref y, shown);
            }
        }
    }

    /// <summary>
    /// The items of a group, in layout order.
    /// </summary>
    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup _group;

        internal LayoutItemCollection(LayoutControlGroup group)
        {
            _group = group;
        }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            item.Parent = _group;
            base.InsertItem(index, item);
            _group.Update();
        }
    }
}
