/*
 * Shows a list of ItemDataSource entries in ListItems and marks the tapped one as selected. When
 * the binding context changes, ListItems is reloaded from the ItemDataSource property. A tap
 * clears IsSelected on every shown entry and every source entry, then sets it on entries whose
 * Value matches the tapped item. It then rebinds the list and raises ListItemClicked with the
 * tap's own sender and arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropDownMenu : ContentView
    {
        public List<ItemDataSource> ItemDataSource { set; get; }
        public event EventHandler ListItemClicked;

        /// <summary>
        /// A value of -1 means no index; the tap handler does not change it.
        /// </summary>
        public int SelectedIndex = -1;
        PropertyInfo[] ItemList;
        object TapData;


        public DropDownMenu()
        {
           
            try
            {
                InitializeComponent();
                this.BindingContext = this.ItemDataSource;

                // Later context changes reload ListItems from whatever list ItemDataSource holds
                // at that time.
                this.BindingContextChanged += OnBindingContextChenge;
            }
            catch (Exception ex)
            {
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }


                var item = (ItemDataSource)e.Item;

                var shownItems = (List<ItemDataSource>)ListItems.ItemsSource;

                // Matching compares Value strings, so every entry that shares the tapped Value
                // ends up selected.
                foreach (var ItemListS in shownItems)
                {
                    ItemListS.IsSelected = false;
                    if (ItemListS.Value == item.Value)
                    {
                        item.IsSelected = true;
                        ItemListS.IsSelected = true;
                    }


                }

                foreach (var itemListS in ItemDataSource)
                {
                    itemListS.IsSelected = false;
                    if (itemListS.Value == item.Value)
                    {
                        item.IsSelected = true;
                        itemListS.IsSelected = true;
                    }


                }


                 // Assigning the same list instance again would not refresh the rows, so clearing
                 // it first makes the new IsSelected values show.
                 ListItems.ItemsSource = null;  
                 ListItems.ItemsSource = ItemDataSource;
                ListItemClicked(sender, e);

            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error DropDownMenu-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
        private void OnBindingContextChenge(object sender, EventArgs e)
        {
            try
            {
                ListItems.ItemsSource = ItemDataSource;
            }
           catch(Exception ex)
            {

            }
            System.Console.WriteLine("BindingContext changed");
        }
    }

    /// <summary>
    /// IsSelected raises no change notification, so views only see new values after ItemsSource is
    /// reassigned.
    /// </summary>
    public class ItemDataSource
    {
        public string ISOCode { set; get; }
        public string ISDCode { set; get; }
        public string DisplayString { set; get; }
        public string Value { set; get; }
        public bool IsSelected { set; get; }
    }
}
