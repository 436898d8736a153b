/*
 * Attached bool property IsSelected that can be stored on any Button through WPF's property system
 * and defaults to false. Extension-method accessors let code write button.SetIsSelected(true).
 */
using System.Windows;
using System.Windows.Controls;

namespace obmeno.WPF.OBMENO_Button
{
    /// <summary>
    /// Angehängte Eigenschaft IsSelected für Knöpfe (Umschalter); die Vorlage färbt gewählte Knöpfe.
    /// </summary>
    public static class obmenoButtonExtension
    {
        /// <summary>
        /// Because it is registered as attached, XAML and templates can set and read it on buttons
        /// that do not declare it.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(obmenoButtonExtension), new PropertyMetadata(false));

        public static bool GetIsSelected(this Button _Button)
        {
            return (bool)_Button.GetValue(IsSelectedProperty);
        }

        public static void SetIsSelected(this Button _Button, bool _Value)
        {
            _Button.SetValue(IsSelectedProperty, _Value);
        }
    }
}
