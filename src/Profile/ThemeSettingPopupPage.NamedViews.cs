/*
 * Holds the named views of the theme popup, a runtime path that loads the page's XAML and fills
 * those views by name, and the builder for one cell of the table list. That cell is a grid holding
 * the item's picture, a fixed overlay image shown or hidden per item, and the item's name, all
 * bound to the item the list gives the cell. CardDataTemplate only carries the same two fields as
 * the table loader.
 */
#pragma warning disable 1591
using Xamarin.Forms;

namespace OBDAVEL.Views.Profile {
    
    
    public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// Each of these fields is filled in one of two ways: either InitializeComponent in the
        /// layout part builds the view in code and assigns it directly, or __InitComponentRuntime
        /// looks it up under the same name.
        /// </summary>
        private global::Xamarin.Forms.Label lblThemeSettHdr;
        
        private global::Xamarin.Forms.Image ImgClosePopup;
        
        private global::Xamarin.Forms.Label lbltable;
        
        /// <summary>
        /// The three FlowListView fields show two items per row (FlowColumnCount 2 in the layout),
        /// and each cell is built by a template loader such as TableItemTemplateLoader.
        /// </summary>
        private global::DLToolkit.Forms.Controls.FlowListView TableItemList;
        
        private global::Xamarin.Forms.Label lblFacecard;
        
        private global::DLToolkit.Forms.Controls.FlowListView FaceCardItemList;
        
        private global::Xamarin.Forms.Label lblBackcard;
        
        private global::DLToolkit.Forms.Controls.FlowListView BackCardItemList;
        
        private global::Xamarin.Forms.Image ImgFooterBG;
        
        private global::OBDAVEL.Views.ActionButton.SubmitImage LblBack;
        
        private global::OBDAVEL.Views.ActionButton.SubmitImage lblSaveButton;
        
        /// <summary>
        /// The XAML is loaded onto this instance first, because FindByName can only resolve names
        /// after that markup exists. Each lookup is cast to the field's declared type, so an
        /// element of another type throws InvalidCastException, and a name missing from the markup
        /// leaves the field null.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ThemeSettingPopupPage));
            this.lblThemeSettHdr = ((global::Xamarin.Forms.Label)(this.FindByName("lblThemeSettHdr")));
            this.ImgClosePopup = ((global::Xamarin.Forms.Image)(this.FindByName("ImgClosePopup")));
            this.lbltable = ((global::Xamarin.Forms.Label)(this.FindByName("lbltable")));
            this.TableItemList = ((global::DLToolkit.Forms.Controls.FlowListView)(this.FindByName("TableItemList")));
            this.lblFacecard = ((global::Xamarin.Forms.Label)(this.FindByName("lblFacecard")));
            this.FaceCardItemList = ((global::DLToolkit.Forms.Controls.FlowListView)(this.FindByName("FaceCardItemList")));
            this.lblBackcard = ((global::Xamarin.Forms.Label)(this.FindByName("lblBackcard")));
            this.BackCardItemList = ((global::DLToolkit.Forms.Controls.FlowListView)(this.FindByName("BackCardItemList")));
            this.ImgFooterBG = ((global::Xamarin.Forms.Image)(this.FindByName("ImgFooterBG")));
            this.LblBack = ((global::OBDAVEL.Views.ActionButton.SubmitImage)(this.FindByName("LblBack")));
            this.lblSaveButton = ((global::OBDAVEL.Views.ActionButton.SubmitImage)(this.FindByName("lblSaveButton")));
        }
        
        /// <summary>
        /// The layout wraps LoadDataTemplate in a DataTemplate, so the list calls it once for every
        /// cell it creates; each cell gets its own fresh views, which bind to that cell's item
        /// through the paths below.
        /// </summary>
        private sealed class TableItemTemplateLoader {
            
            /// <summary>
            /// The layout sets this to the template, the list and the chain of containers from
            /// innerGrid up to the page.
            /// </summary>
            internal object[] parentValues;
            
            internal ThemeSettingPopupPage root;
            
            internal object LoadDataTemplate() {
                // The rows have fixed heights of 4, 40, 309, 65 and 4, so a cell is 422 units
                // tall. Rows 0 and 4 are margins, row 1 stays empty, row 2 holds the picture and
                // row 3 the name.
                global::Xamarin.Forms.RowDefinition rowDefinition0 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.RowDefinition rowDefinition1 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.RowDefinition rowDefinition2 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.RowDefinition rowDefinition3 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.RowDefinition rowDefinition4 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.ColumnDefinition columnDefinition0 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition columnDefinition1 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition columnDefinition2 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.ColumnDefinition columnDefinition3 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.Image view0 = new global::Xamarin.Forms.Image();
                global::Xamarin.Forms.Image view1 = new global::Xamarin.Forms.Image();
                double fontSizeFromValueType = global::OBDAVEL.App.DefaultFontSize13;
                global::Xamarin.Forms.Label view2 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid view3 = new global::Xamarin.Forms.Grid();
                rowDefinition0.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("4"));
                view3.RowDefinitions.Add(rowDefinition0);
                rowDefinition1.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("40"));
                view3.RowDefinitions.Add(rowDefinition1);
                rowDefinition2.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("309"));
                view3.RowDefinitions.Add(rowDefinition2);
                rowDefinition3.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("65"));
                view3.RowDefinitions.Add(rowDefinition3);
                rowDefinition4.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("4"));
                view3.RowDefinitions.Add(rowDefinition4);
                // The columns 2.5*, 75*, 20* and 2.5* sum to 100, so a 400-wide cell splits into
                // 10, 300, 80 and 10; the content spans columns 1 and 2, the middle 380.
                columnDefinition0.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2.5*"));
                view3.ColumnDefinitions.Add(columnDefinition0);
                columnDefinition1.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("75*"));
                view3.ColumnDefinitions.Add(columnDefinition1);
                columnDefinition2.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20*"));
                view3.ColumnDefinitions.Add(columnDefinition2);
                columnDefinition3.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2.5*"));
                view3.ColumnDefinitions.Add(columnDefinition3);
                // The item's TableImage sits in the 309-high row with a 10-unit margin and uses
                // AspectFit, so the whole picture shows without cropping.
                view0.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "TableImage");
                view0.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 309d);
                view0.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                view0.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
                view0.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                view0.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                view0.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                view0.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
                view0.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(10d));
                view3.Children.Add(view0);
                // The fixed SelectedTableTheme image occupies the same cell and is added after
                // view0, so it draws on top of it without view0's margin; it is visible only for
                // items whose ImageOpacity2 is true.
                view1.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("SelectedTableTheme"));
                view1.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 309d);
                view1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                view1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
                view1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                view1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                view1.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "ImageOpacity2");
                view1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                view1.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
                view3.Children.Add(view1);
                // A bold name label in row 3, below the picture, with a fixed text color and its
                // text bound to TableDisplayName.
                view2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 3);
                view2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                view2.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                view2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
                view2.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                view2.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(0.9686274528503418d, 0.7764706015586853d, 0.2235294133424759d, 1d));
                view2.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, global::Xamarin.Forms.FontAttributes.Bold);
                view2.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, fontSizeFromValueType);
                view2.SetBinding(global::Xamarin.Forms.Label.TextProperty, "TableDisplayName");
                view3.Children.Add(view2);
                return view3;
            }
        }
        
        private sealed partial class CardDataTemplate {
            
            /// <summary>
            /// CardDataTemplate declares only this pair of fields, matching
            /// TableItemTemplateLoader's parentValues and root, and has no cell-building method of
            /// its own.
            /// </summary>
            internal object[] parentValues;
            
            internal ThemeSettingPopupPage root;
        }
    }
}
#pragma warning restore 1591
