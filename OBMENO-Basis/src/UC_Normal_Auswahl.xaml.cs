/*
 * A WPF user control that shows either a selection list of Basis entries or the detail view of one
 * Basis object in a single frame, and reports OK or Cancel to its owner through DoAktion. The
 * field m_eSource records which view is showing and decides what the OK and Cancel buttons do. In
 * the list, Detail or New from the selection control loads or creates the shared m_clBase and
 * switches to the detail view. In the detail view, OK saves and returns to the list, while Cancel
 * returns without saving. Both child views are created on first use and reused afterwards.
 */
namespace RenviVex
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using gtc;
    using obmeno.Global.Classes;
    using obmeno.Machine.UserControls;

    public partial class UC_Normal_Auswahl : UserControl
    {
        internal Normal m_clParentPage = null;
        /// <summary>
        /// Name to preselect when the list is shown again; cleared when the list is cancelled.
        /// </summary>
        private string m_csSelectedItem = string.Empty;
        private aldenor.Language.eAldenorLanguage m_eLanguage = aldenor.Language.eAldenorLanguage.English;
        /// <summary>
        /// Current view, set only by Navigate; both button handlers branch on it.
        /// </summary>
        private eSource m_eSource;
        /// <summary>
        /// The object that is loaded, saved and shown in the detail view; New replaces it with the
        /// result of NewBase.
        /// </summary>
        internal CL_Base m_clBase = CL_Base.Instance;
        private UC_Base m_ucBase = null;
        private UC_Selection m_ucSelection = null;

        /// <summary>
        /// Raised only from the list view, with OK or Cancel.
        /// </summary>
        public event EventHandler<Aktion_UC_Normal_Auswahl> DoAktion;

        public UC_Normal_Auswahl(Normal _clParentPage, aldenor.Language.eAldenorLanguage _eLanguage)
        {
            this.InitializeComponent();
            this.m_clParentPage = _clParentPage;
            // Language is set before navigating, so the selection control is constructed with it;
            // Translate does nothing here because neither child exists yet.
            this.ChangeLanguage(_eLanguage);
            this.Navigate(eSource.AuswahlBasis);
        }

        public void ChangeLanguage(aldenor.Language.eAldenorLanguage _eLanguage)
        {
            this.m_eLanguage = _eLanguage;
            this.Translate();
        }

        /// <summary>
        /// Acts only while the list is showing: Detail loads the highlighted item and New swaps in
        /// a fresh base, then both open the detail view.
        /// </summary>
        private void M_clAuswahl_DoAktion(object sender, Aktion_UC_Selection e)
        {
            switch (this.m_eSource)
            {
                case eSource.AuswahlBasis:
                    switch (e.DoAktion)
                    {
                        case Aktion_UC_Selection.eAktion.Detail:
                            this.m_clBase.Load(this.m_ucSelection.Get_SelectedItem);
                            this.Navigate(eSource.Basis);
                            break;

                        case Aktion_UC_Selection.eAktion.New:
                            this.m_clBase = this.m_clBase.NewBase();
                            this.Navigate(eSource.Basis);
                            break;
                    }
                    break;

                case eSource.Basis:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// In the detail view, edits are not saved, but the current name is kept so the list
        /// reselects it.
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            switch (this.m_eSource)
            {
                case eSource.Basis:
                    this.m_csSelectedItem = this.m_clBase.Name;
                    this.Navigate(eSource.AuswahlBasis);
                    break;

                case eSource.AuswahlBasis:
                    this.m_csSelectedItem = string.Empty;
                    this.My_Aktion(Aktion_UC_Normal_Auswahl.eAktion.Cancel);
                    break;
            }
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            switch (this.m_eSource)
            {
                case eSource.Basis:
                    // Saved before reading Name, so the list preselects the name as stored.
                    this.m_clBase.Save();
                    this.m_csSelectedItem = this.m_clBase.Name;

                    this.Navigate(eSource.AuswahlBasis);
                    break;

                case eSource.AuswahlBasis:
                    // Loaded before raising OK, so m_clBase holds the chosen entry when the owner
                    // is notified.
                    this.m_clBase.Load(this.m_ucSelection.Get_SelectedItem);

                    this.My_Aktion(Aktion_UC_Normal_Auswahl.eAktion.OK);
                    break;
            }
        }

        internal void Navigate(eSource _eSource)
        {
            this.m_eSource = _eSource;

            // Detached on every navigation so the += below never attaches the handler twice; in
            // the detail view it stays detached.
            if (this.m_ucSelection != null)
            {
                this.m_ucSelection.DoAktion -= new EventHandler<Aktion_UC_Selection>(this.M_clAuswahl_DoAktion);
            }

            switch (_eSource)
            {
                case eSource.AuswahlBasis:
                    this.Set_Anweisung(App.Translate("Anweisung_BasisAuswählen"));
                    this.Set_BTN_Weiter(App.Translate("ID_OK"), true);

                    if (this.m_ucSelection == null)
                    {
                        // Built once with the remembered name; later visits only refresh it
                        // through Update_List.
                        this.m_ucSelection = new UC_Selection(new System.Collections.Generic.List<UC_Selection.eMaschineTyp> { UC_Selection.eMaschineTyp.Basis }, this.m_csSelectedItem, this.m_eLanguage);
                    }

                    this.m_ucSelection.DoAktion += new EventHandler<Aktion_UC_Selection>(this.M_clAuswahl_DoAktion);

                    // Refresh so entries saved in the detail view appear, with the remembered name
                    // passed in.
                    this.m_ucSelection.Update_List(new System.Collections.Generic.List<UC_Selection.eMaschineTyp> { UC_Selection.eMaschineTyp.Basis }, this.m_csSelectedItem);

                    this.Frame_Anzeige.Navigate(this.m_ucSelection);
                    break;

                case eSource.Basis:
                    this.Set_Anweisung(string.Empty);
                    this.Set_BTN_Weiter(App.Translate("ID_OK"), true);
                    this.btn_Cancel.IsEnabled = true;

                    if (this.m_ucBase == null)
                    {
                        this.m_ucBase = new UC_Base(this.m_eLanguage);
                    }

                    // Passed on each visit because m_clBase may have been replaced by NewBase
                    // since the last one.
                    this.m_ucBase.Update_Basis(this.m_clBase);

                    this.Frame_Anzeige.Navigate(this.m_ucBase);
                    break;
            }
        }

        private void My_Aktion(Aktion_UC_Normal_Auswahl.eAktion _eAktion)
        {
            if (this.DoAktion != null)
            {
                this.DoAktion(this, new Aktion_UC_Normal_Auswahl(_eAktion));
            }
        }

        private void Set_Anweisung(string _csText)
        {
            // Hidden, not collapsed, so the label keeps its layout space.
            if (string.IsNullOrEmpty(_csText))
            {
                this.lbl_Anweisung.Visibility = Visibility.Hidden;
            }
            else
            {
                this.lbl_Anweisung.Visibility = Visibility.Visible;
                this.lbl_Anweisung.Content = _csText;
            }
        }

        internal void Set_BTN_Weiter(string _csText, bool _isEnable)
        {
            // An empty text hides the button but keeps its space; Content and IsEnabled are set
            // either way.
            this.btn_OK.Visibility = string.IsNullOrEmpty(_csText) ? Visibility.Hidden : Visibility.Visible;
            this.btn_OK.Content = _csText;
            this.btn_OK.IsEnabled = _isEnable;
        }

        /// <summary>
        /// Only existing child views are updated; any created later receive m_eLanguage in their
        /// constructor.
        /// </summary>
        private void Translate()
        {
            if (this.m_ucSelection != null)
            {
                this.m_ucSelection.ChangeLanguage(this.m_eLanguage);
            }

            if (this.m_ucBase != null)
            {
                this.m_ucBase.ChangeLanguage(this.m_eLanguage);
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Height is NaN when the control is auto-sized, so the frame row is only set for an
            // explicit height, e.g. 600 gives 480.
            if (!double.IsNaN(this.Height))
            {
                this.Frame_Height.Height = new GridLength((this.Height - 120));
            }
        }

        internal enum eSource
        {
            AuswahlBasis,
            Basis
        }
    }
}
