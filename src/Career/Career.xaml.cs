/*
 * Shows the player's session history on a page that is opened modally. The constructor binds a
 * CareerViewModel to the page, then gives the list view a DataTemplate whose factory is
 * SessionRowTemplate.LoadDataTemplate. Each time the page appears, it awaits the view model's
 * session load, and the list builds one row per item by calling that factory. The factory needs
 * parentValues (the template, the list view and the page) to be set before the first row is built,
 * because it passes that chain to the resource lookups for the row's converters. The back button
 * pops the page without animation and logs any failure.
 */
using System;
using System.Reflection;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Career {
    /// <summary>
    /// The player's career: one row for each game session, with its day, number, hands and the
    /// chips won or lost.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Career : global::Xamarin.Forms.ContentPage {

        /// <summary>
        /// Single view model instance shared by the binding context and OnAppearing, so the data
        /// the page loads is the same data the list is bound to.
        /// </summary>
        CareerViewModel vm = new CareerViewModel();

        public Career() {
            // Set before InitializeComponent, so the page's bindings have vm as their source from
            // the start. SessionListView is only usable once InitializeComponent has run, which is
            // why the template wiring follows it.
            BindingContext = vm;
            InitializeComponent();
            // The DataTemplate wraps the loader's method as its factory, so every row the list
            // view creates is a fresh cell built by LoadDataTemplate.
            SessionRowTemplate RowLoader = new SessionRowTemplate();
            DataTemplate RowTemplate = new DataTemplate(RowLoader.LoadDataTemplate);
            // Must be assigned before any row is built, because LoadDataTemplate reads
            // parentValues.Length and would throw on null. The order template, list view, page
            // forms the part of the parent chain that resource lookups climb above the row's own
            // objects.
            RowLoader.parentValues = new object[] { RowTemplate, SessionListView, this };
            // Assigned only after parentValues is in place, so the first row the list requests
            // already has its parent chain.
            SessionListView.ItemTemplate = RowTemplate;
        }

        /// <summary>
        /// Runs on every appearance, not only the first, so coming back to this page runs the
        /// session load again. Being async void, the page does not wait for the load before it
        /// shows.
        /// </summary>
        protected override async void OnAppearing() {
            base.OnAppearing();
            await vm.GetSessionData();
        }

        /// <summary>
        /// Closes this page as a modal page; false skips the pop animation. Any exception is
        /// written to the trace log instead of escaping the async void handler.
        /// </summary>
        private async void OnBtnBack(object sender, EventArgs e) {
            try {
                await Navigation.PopModalAsync(false);
            } catch (Exception ex) {
                ModCommon.TraceLog("Error Career-OnBtnBack " + ex.Message.ToString());
            }
        }

        private sealed partial class SessionRowTemplate {

            /// <summary>
            /// Set by the Career constructor to the row template, the list view and the page, in
            /// that order. LoadDataTemplate copies these entries behind the row's own objects to
            /// build the parent chain for StaticResource lookups.
            /// </summary>
            internal object[] parentValues;
            
            /// <summary>
            /// Builds one list cell: a NativeViewCell whose view is a one-row Grid of four equal
            /// columns, holding labels for StartDate, Sessionid, HandsCount and Balance. Each call
            /// returns new controls, so rows share none. The list view sets each cell's binding
            /// context to its item, so the Path values below are read from the item, not from the
            /// page's view model.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.ColumnDefinition w_0 = new global::Xamarin.Forms.ColumnDefinition();
                // Each RegisterSourceInfo call ties the object just created to its markup location
                // for visual diagnostics tooling. It does not change layout, values or bindings.
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_0, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                322,
                54);
                global::Xamarin.Forms.ColumnDefinition w_1 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_1, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                323,
                54);
                global::Xamarin.Forms.ColumnDefinition w_2 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_2, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                324,
                54);
                global::Xamarin.Forms.ColumnDefinition w_3 = new global::Xamarin.Forms.ColumnDefinition();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_3, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                325,
                54);
                global::Xamarin.Forms.RowDefinition w_4 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_4, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                328,
                54);
                global::Xamarin.Forms.Xaml.StaticResourceExtension w_5 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_5, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                332,
                56);
                global::Xamarin.Forms.Xaml.BindingExtension w_6 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_6, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                332,
                56);
                global::Xamarin.Forms.Label w_7 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_7, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                332,
                50);
                // The font size is read from App.DefaultFontSize12 at the moment the row is built,
                // so a later change to that value only reaches rows built afterwards.
                double w_8 = OBDAVEL.App.DefaultFontSize12;
                global::Xamarin.Forms.Xaml.BindingExtension w_9 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_9, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                334,
                56);
                global::Xamarin.Forms.Label w_10 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_10, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                334,
                50);
                double w_11 = OBDAVEL.App.DefaultFontSize12;
                global::Xamarin.Forms.Xaml.BindingExtension w_12 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_12, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                336,
                56);
                global::Xamarin.Forms.Label w_13 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_13, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                336,
                50);
                double w_14 = OBDAVEL.App.DefaultFontSize12;
                global::Xamarin.Forms.Xaml.BindingExtension w_15 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_15, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                339,
                56);
                global::Xamarin.Forms.Xaml.StaticResourceExtension w_16 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_16, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                339,
                105);
                global::Xamarin.Forms.Xaml.BindingExtension w_17 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_17, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                339,
                105);
                global::Xamarin.Forms.Label w_18 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_18, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                339,
                50);
                double w_19 = OBDAVEL.App.DefaultFontSize12;
                // Container for the four labels; it is filled further down and becomes the cell's
                // View at the end.
                global::Xamarin.Forms.Grid w_20 = new global::Xamarin.Forms.Grid();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_20, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                320,
                46);
                // The cell that LoadDataTemplate returns to the DataTemplate; its NameScope is
                // attached just below.
                global::OBDAVEL.NativeControls.NativeViewCell w_21 = new global::OBDAVEL.NativeControls.NativeViewCell();
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                w_21, new global::System.Uri(
                @"D:\Xamarin\Projects\OBDAVEL\OBDAVEL\OBDAVEL\Views\Career\Career.xaml;assembly=OBDAVEL.Android", global::System.UriKind.Relative),
                318,
                38);
                // Each cell gets its own name scope, so names inside one row cannot clash with
                // another row's. The same scope is passed to both resource target providers below.
                global::Xamarin.Forms.Internals.NameScope w_36 = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(w_21, w_36);
                // Zero row spacing, column spacing and padding let the four columns share the full
                // row width with no gaps.
                w_20.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0D);
                w_20.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 0D);
                w_20.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
                // Four columns of 25* split the width by weight 25 out of 100, one quarter each,
                // so a 360-unit-wide row gives every column 90. Changing one weight shifts all
                // four: 50* beside three 25* makes 125 in total, giving 144, 72, 72 and 72.
                w_0.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)w_20.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(w_0);
                w_1.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)w_20.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(w_1);
                w_2.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)w_20.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(w_2);
                w_3.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)w_20.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(w_3);
                w_4.SetValue(global::OBDAVEL.BiDi.RowHeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("88"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)w_20.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(w_4);
                // Looks up the date label's converter by resource key. The lookup needs a service
                // provider describing where the value will go, which the next steps build.
                w_5.Key = "ReportDateAndTime";
                global::Xamarin.Forms.Xaml.StaticResourceExtension w_22 = w_5;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider w_23 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider w_24 = w_23;
                global::System.Type w_25 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int w_26;
                // Parent chain for the lookup. Slots 0 to 3 hold the binding, the label, the grid
                // and the cell, followed by the parentValues entries, which makes seven entries
                // when parentValues holds three. The lookup searches resources along this chain
                // from the row up to the page.
                object[] w_27 = new object[(w_26 = parentValues.Length) + 4];
                global::System.Array.Copy(parentValues, 0, w_27, 4, w_26);
                w_27[0] = w_6;
                w_27[1] = w_7;
                w_27[2] = w_20;
                w_27[3] = w_21;
                // The target is the Converter property of the binding extension, matching the cast
                // and assignment that follow the lookup.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider w_28 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(w_27, typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetRuntimeProperty("Converter"), w_36);
                object w_29 = w_28;
                w_24.Add(w_25, w_28);
                // The same provider also answers IReferenceProvider requests, so name references
                // resolve through the cell's name scope.
                w_23.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), w_29);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider w_30 = w_23;
                global::System.Type w_31 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                // Prefix map for resolving type names during the lookup; each prefix points at a
                // CLR namespace, and two of them name other assemblies.
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver w_32 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                w_32.Add("", "http://xamarin.com/schemas/2014/forms");
                w_32.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                w_32.Add("local", "clr-namespace:OBDAVEL.NativeControls");
                w_32.Add("local11", "clr-namespace:OBDAVEL.UtilityClasses");
                w_32.Add("microcharts", "clr-namespace:OBDAVEL.ViewModels.MicochartModel");
                w_32.Add("localControl4", "clr-namespace:OBDAVEL.Views.Menu");
                w_32.Add("abstractions", "clr-namespace:RoundedBoxView.Forms.Plugin.Abstractions;assembly=RoundedBoxView.Forms.Plugin.Abstractions");
                w_32.Add("i18n", "clr-namespace:OBDAVEL.LanguageHelpers");
                w_32.Add("localApp", "clr-namespace:OBDAVEL");
                w_32.Add("iOS", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core");
                // Types whose namespace names no assembly are resolved in the assembly that
                // contains SessionRowTemplate.
                w_30.Add(w_31, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(w_32, typeof(SessionRowTemplate).GetTypeInfo().Assembly));
                // Markup position reported in any error the lookup throws.
                w_23.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(332, 56)));
                // Finds ReportDateAndTime among the resources on the parent chain or in the
                // application. A missing key makes StaticResourceExtension throw, which breaks the
                // building of every row.
                object w_33 = w_22.ProvideValue(w_23);
                // The resource must be an IValueConverter; any other type throws
                // InvalidCastException here.
                w_6.Converter = ((global::Xamarin.Forms.IValueConverter)w_33);
                // The converter receives the string Date as its parameter together with each
                // StartDate value, so the shown text depends on how that converter handles the
                // parameter.
                w_6.ConverterParameter = "Date";
                w_6.Path = "StartDate";
                // BindingExtension needs no services, so null is passed; the result is the Binding
                // the label uses for its text.
                global::Xamarin.Forms.BindingBase w_34 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)w_6).ProvideValue(null);
                w_7.SetBinding(global::Xamarin.Forms.Label.TextProperty, w_34);
                // Fixed white text, unlike the balance label, whose color is bound.
                w_7.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
                // Row 0, column 0: the first quarter of the row.
                w_7.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                w_7.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                w_7.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                w_7.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                // Applies the font size captured above; each label has its own copy of the same
                // value.
                w_7.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, w_8);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)w_20.Children).Add(w_7);
                // A plain binding with no converter: the label shows the item's value through
                // default string conversion. The path must match the item's property name exactly,
                // including the lowercase id, because a binding with no matching property leaves
                // the label empty instead of throwing.
                w_9.Path = "Sessionid";
                global::Xamarin.Forms.BindingBase w_35 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)w_9).ProvideValue(null);
                w_10.SetBinding(global::Xamarin.Forms.Label.TextProperty, w_35);
                w_10.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
                w_10.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                w_10.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                w_10.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                w_10.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                w_10.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, w_11);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)w_20.Children).Add(w_10);
                // Same pattern as the session label, placed in column 2.
                w_12.Path = "HandsCount";
                global::Xamarin.Forms.BindingBase w_37 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)w_12).ProvideValue(null);
                w_13.SetBinding(global::Xamarin.Forms.Label.TextProperty, w_37);
                w_13.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
                w_13.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                w_13.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
                w_13.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                w_13.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                w_13.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, w_14);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)w_20.Children).Add(w_13);
                // The n0 format groups thousands and drops decimal places according to the current
                // culture: under an English culture, 1234567 shows as 1,234,567 and -2500 as
                // -2,500.
                w_15.StringFormat = "{0:n0}";
                w_15.Path = "Balance";
                global::Xamarin.Forms.BindingBase w_38 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)w_15).ProvideValue(null);
                w_18.SetBinding(global::Xamarin.Forms.Label.TextProperty, w_38);
                // Second lookup, built the same way as the date converter's, for the converter
                // that turns a Balance value into the label's text color.
                w_16.Key = "ReportChipsColor";
                global::Xamarin.Forms.Xaml.StaticResourceExtension w_39 = w_16;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider w_40 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider w_41 = w_40;
                global::System.Type w_42 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int w_43;
                // Same parent chain as before, with this binding and the balance label in front of
                // the grid, the cell and parentValues.
                object[] w_44 = new object[(w_43 = parentValues.Length) + 4];
                global::System.Array.Copy(parentValues, 0, w_44, 4, w_43);
                w_44[0] = w_17;
                w_44[1] = w_18;
                w_44[2] = w_20;
                w_44[3] = w_21;
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider w_45 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(w_44, typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetRuntimeProperty("Converter"), w_36);
                object w_46 = w_45;
                w_41.Add(w_42, w_45);
                w_40.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), w_46);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider w_47 = w_40;
                global::System.Type w_48 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver w_49 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                w_49.Add("", "http://xamarin.com/schemas/2014/forms");
                w_49.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                w_49.Add("local", "clr-namespace:OBDAVEL.NativeControls");
                w_49.Add("local11", "clr-namespace:OBDAVEL.UtilityClasses");
                w_49.Add("microcharts", "clr-namespace:OBDAVEL.ViewModels.MicochartModel");
                w_49.Add("localControl4", "clr-namespace:OBDAVEL.Views.Menu");
                w_49.Add("abstractions", "clr-namespace:RoundedBoxView.Forms.Plugin.Abstractions;assembly=RoundedBoxView.Forms.Plugin.Abstractions");
                w_49.Add("i18n", "clr-namespace:OBDAVEL.LanguageHelpers");
                w_49.Add("localApp", "clr-namespace:OBDAVEL");
                w_49.Add("iOS", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core");
                w_47.Add(w_48, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(w_49, typeof(SessionRowTemplate).GetTypeInfo().Assembly));
                w_40.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(339, 105)));
                // A missing ReportChipsColor key throws here, and a resource that is not an
                // IValueConverter fails the cast on the next line.
                object w_50 = w_39.ProvideValue(w_40);
                w_17.Converter = ((global::Xamarin.Forms.IValueConverter)w_50);
                // The color binding also reads Balance, so the label's text and its color both
                // follow the same value.
                w_17.Path = "Balance";
                global::Xamarin.Forms.BindingBase w_51 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)w_17).ProvideValue(null);
                // Text color is bound instead of fixed, so this is the only label whose color
                // depends on the item.
                w_18.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, w_51);
                w_18.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                // Column 3 is the last quarter of the row.
                w_18.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
                w_18.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                w_18.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                w_18.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, w_19);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)w_20.Children).Add(w_18);
                // The grid becomes the cell's content only after all four children are in place.
                w_21.View = w_20;
                // The DataTemplate hands this cell to the list view, which sets the cell's binding
                // context to the row's item.
                return w_21;
            }
        }
    }
}
