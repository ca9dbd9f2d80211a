using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{



    /// <summary>
    /// Base for wizard pages. It gathers localised text through TextRequired, drives the Next
    /// button through DetailsEntered and Controller.CanMoveNext, and offers load and save hooks.
    /// </summary>
    internal class PageView : UserControl
    {
        string SETTINGS_ENTERED_EXCEPTION, DETAILS_ENTERED_BUT_NOT_SUBSCRIBED;
        protected string TITLE;
        protected Dictionary<ScreenPhrases, string> _phrases;
        private IContainer components;

        #region Events

        public delegate void ChangePage();
        /// <summary>
        /// The page has all the necessary details in it and wants to enable the Next button.
        /// </summary>
        public event ChangePage DetailsEntered;

        #endregion

        #region Text

        public delegate void RequestScreenText(Dictionary<ScreenPhrases, string> phrases);
        public event RequestScreenText TextRequired;


        protected virtual void PrepairPhrasesDictionary()
        {
            // A new dictionary on each call; subclasses add their keys after calling this.
            _phrases = new Dictionary<ScreenPhrases, string>();
        }

        protected virtual void ObtainText()
        {
            PrepairPhrasesDictionary();

            // send event so the screen views provide all the text we care about
            if (TextRequired != null)
            {
                // Handlers fill values in place; with no subscriber the values stay as the
                // subclass added them.
                TextRequired(_phrases);
            }

            SETTINGS_ENTERED_EXCEPTION = "SettingsEntered should be overriden in subclass if this funtionality is to be used correctly.";
            DETAILS_ENTERED_BUT_NOT_SUBSCRIBED = "Details Entered on PageView though the event is not subscribed.";
            // Subclasses must set TITLE after calling this, or this placeholder wins.
            TITLE = "Page View Base Class";
        }

        protected virtual void UpdateUIText()
        {
            Title = TITLE;
        }

        #endregion

        protected PageView()
        {
            InitializeComponent();
        }

        protected PageView(WizardController controller)
        {
            InitializeComponent();
            Controller = controller;
        }

        #region Properties

        // Owning Wizard
        public WizardController Controller { get { return _controller; } set { _controller = value; } }

        // Page Title
        public string Title { get { return _title; } protected set { _title = value; } }
        string _title;
        WizardController _controller;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // PageView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "PageView";
            Size = new Size(350, 200);
            ResumeLayout(false);

        }

        protected override void OnLoad(EventArgs e)
        {
            // Text is gathered and applied before base.OnLoad raises Load, so Load handlers see
            // the localised text.
            ObtainText();
            UpdateUIText();
            base.OnLoad(e);
        }

        #region Protected Methods

        protected virtual void OnDetailsChanged(object sender, EventArgs e)
        {
            // Rechecks on every edit, so an edit that makes the details invalid turns Next off.
            UpdateMoveNextState();
        }

        protected virtual bool CanMoveNext()
        {
            return true;
        }

        /// <summary>
        /// When valid, it only raises DetailsEntered and leaves enabling Next to the subscriber;
        /// when invalid, it disables Next itself. Controller must be set.
        /// </summary>
        protected virtual void UpdateMoveNextState()
        {
            if (CanMoveNext())
            {
                if (DetailsEntered != null)
                {
                    DetailsEntered();
                }
            }
            else
            {
                Controller.CanMoveNext = false;
            }
        }

        protected virtual void OnMoveNext(object sender, EventArgs e)
        {
        }

        #endregion

        #region Internal Methods

        internal virtual void SaveData()
        {
            // Save data in the page to the data object
        }

        internal virtual void LoadData()
        {
            // Load data into the page from the data object
        }

        #endregion

        #region Static Method

        /// <summary>
        /// Gets the value associated with the selected item. The item should be in dictionary. If not
        /// the default enum is returned
        /// </summary>
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="dropDown"></param>
        /// <param name="enums"></param>
        /// <returns>The Enum assocaited with the selected text, defaults to the default value of TEnum.</returns>
        protected static TEnum DropDownGetEnum<TEnum>(ComboBox dropDown, Dictionary<TEnum, string> enums)
        {
            string text = dropDown.Text;

            // Gives default(TEnum) for empty text or text not in the map; with duplicate values,
            // the first pair in enumeration order wins.
            if (!string.IsNullOrEmpty(text) && enums.ContainsValue(text))
            {
                foreach (var pair in enums)
                {
                    if (text == pair.Value)
                    {
                        return pair.Key;
                    }
                }
            }

            return default(TEnum);
        }

        /// <summary>
        /// Populates the dropdown box with the given items
        /// </summary>
        /// <param name="dropDown"></param>
        /// <param name="items"></param>
        protected static void DropDownAddRange(ComboBox dropDown, IEnumerable<string> items)
        {
            // Replaces any existing items.
            dropDown.Items.Clear();
            foreach (string value in items)
            {
                dropDown.Items.Add(value);
            }
        }

        protected static void ShowControlValid(Control control, bool valid)
        {
            if (valid)
            {
                // The colour saved in Tag is restored only if one was saved; Tag keeps it
                // afterwards, so Tag must not be used for anything else.
                if (control.Tag is Color)
                {
                    control.ForeColor = (Color)(control.Tag);
                }
            }
            else
            {
                // This guard stops a repeated invalid call from saving Red as the original colour.
                if (control.ForeColor != Color.Red)
                {
                    control.Tag = control.ForeColor;
                    control.ForeColor = Color.Red;
                }
            }
        }

        protected static bool CharIsHex(char ch)
        {
            // Ignoring case means A to F match as well as a to f.
            return Regex.IsMatch(ch.ToString(), "[0-9a-f]", RegexOptions.IgnoreCase);
        }

        #endregion
    }
}
