/*
 * A ComboBox turned into a multi-select list. Each item is drawn as a CheckBox, and the loaded
 * boxes are tracked in _boxes. Clicking a box, or the row around it, calls Select, which builds a
 * new list and sets SelectedItems. The SelectedItems change callback then re-ticks every tracked
 * box and writes the joined text. The ComboBox's own single selection is cleared straight away, so
 * it never holds an item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace VOUI.Controls
{
    /// <summary>
    /// 多选下拉框：每一项带复选框，选中的项放在SelectedItems（按ItemsSource的顺序，
    /// 每次勾选都换成新的列表，类型同原列表），框内显示以逗号连接的选中项
    /// </summary>
    public class MultiComboBox : ComboBox
    {
        /// <summary>
        /// The callback runs only when a different list object is set; adding to the bound list in
        /// place leaves the boxes and the text unchanged.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems", typeof(IList), typeof(MultiComboBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemsChanged));

        /// <summary>
        /// Only boxes of currently loaded item containers are kept here, so only they are re-ticked
        /// on a change.
        /// </summary>
        private readonly List<CheckBox> _boxes = new List<CheckBox>();

        public MultiComboBox()
        {
            // Editable but read-only lets Text show the joined selection while typing is blocked.
            IsEditable = true;
            IsReadOnly = true;
            IsTextSearchEnabled = false;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;

            FrameworkElementFactory box = new FrameworkElementFactory(typeof(CheckBox));
            // A Binding with no path shows the item itself as the box's content.
            box.SetBinding(ContentControl.ContentProperty, new Binding());
            box.AddHandler(LoadedEvent, new RoutedEventHandler(Box_Loaded));
            box.AddHandler(UnloadedEvent, new RoutedEventHandler(Box_Unloaded));
            box.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(Box_Click));
            ItemTemplate = new DataTemplate { VisualTree = box };
        }

        /// <summary>
        /// 选中的项
        /// </summary>
        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiComboBox cmb = (MultiComboBox)d;
            foreach (CheckBox box in cmb._boxes)
            {
                box.IsChecked = cmb.IsSelected(box.DataContext);
            }
            // Items are joined by their string form: with "A" and "B" selected, the text is "A,B".
            cmb.Text = cmb.SelectedItems == null ? string.Empty : string.Join(",", cmb.SelectedItems.Cast<object>());
        }

        /// <summary>
        /// 点在项上（复选框以外）也切换该项，下拉框本身不保留选中项
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Setting SelectedIndex to -1 below raises this method again; this return stops that
            // second pass.
            if (SelectedIndex < 0)
            {
                return;
            }
            object item = SelectedItem;
            // The single selection is cleared first, so clicking the same row again raises a new
            // change.
            SelectedIndex = -1;
            Select(item, !IsSelected(item));
        }

        private bool IsSelected(object item)
        {
            return SelectedItems != null && SelectedItems.Contains(item);
        }

        private void Select(object item, bool selected)
        {
            // The new list has the bound list's type, so that type needs a public parameterless
            // constructor. Example: Items A, B, C with [C] selected; clicking A gives [A, C], in
            // Items order.
            IList list = SelectedItems != null ? (IList)Activator.CreateInstance(SelectedItems.GetType()) : new List<object>();
            foreach (object i in Items)
            {
                // The clicked item takes its new state; every other item keeps its current state.
                if (Equals(i, item) ? selected : IsSelected(i))
                {
                    list.Add(i);
                }
            }
            // SetCurrentValue leaves any binding on SelectedItems in place, and the two-way
            // binding passes the new list back.
            SetCurrentValue(SelectedItemsProperty, list);
        }

        private void Box_Loaded(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            // Loaded can fire more than once for the same box, so a box is added only once.
            if (!_boxes.Contains(box))
            {
                _boxes.Add(box);
            }
            // A box loaded after the last change, for example when the drop-down opens, picks up
            // its state here.
            box.IsChecked = IsSelected(box.DataContext);
        }

        private void Box_Unloaded(object sender, RoutedEventArgs e)
        {
            _boxes.Remove((CheckBox)sender);
        }

        private void Box_Click(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            // By the time Click is raised the CheckBox has already toggled, so IsChecked is the
            // new state.
            Select(box.DataContext, box.IsChecked == true);
        }
    }
}
