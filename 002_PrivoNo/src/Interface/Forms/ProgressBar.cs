/*
 * Shows a small WinForms window without title-bar buttons that reports the progress of long work,
 * through one shared instance reached via Instance. Each Start overload picks which labels appear
 * (percent, text or both), shows the window owned by the Revit window and sets up the counter.
 * SetText and PerformStep then update the labels and pump messages. Stop closes the window and
 * drops the instance, so the next access builds a fresh window.
 */
#region Using Directives
using System;
using System.Windows.Forms;
using System.Drawing;
using PrivoNo.Settings;
#endregion
namespace PrivoNo.Interface.Forms
{
    public class ProgressBar : Form
    {
        protected static ProgressBar _Instance;
        protected ProgressBarType _ProgressBarType;
        /// <summary>
        /// True between BeforeStart and Stop; SetText and PerformStep do nothing while it is false.
        /// </summary>
        protected bool _IsShown;
        /// <summary>
        /// Divisor for the percentage; InitPercent keeps it at least 1.
        /// </summary>
        protected int _MaximumValueForPercent;
        protected int _CurrentValueForPercent;
        #region Properties.
        ///<summary>Возвращает экземпляр класса.</summary>
        public static ProgressBar Instance {
            get {
                if (_Instance == null)
                {
                    _Instance = new ProgressBar();
                }
                return _Instance;
            }
        }
        #endregion
        #region Constructor.
        protected ProgressBar() : base()
        {
            this.InitializeComponent();
        }
        #endregion
        public bool IsShown {
            get {
                return _IsShown;
            }
        }
        private System.ComponentModel.IContainer components;
        #region Controls.
        private System.Windows.Forms.Label Executed;
        private System.Windows.Forms.Label Percent;
        private System.Windows.Forms.Label Step;
        private System.Windows.Forms.Label StepIndicator;
        #endregion
        protected void BeforeStart()
        {
            // A second Start while the window is shown skips showing and the label switch, so the
            // label layout from the first Start stays, though the calling Start still resets what
            // it sets itself.
            if (_IsShown)
            {
                return;
            }
            _IsShown = true;
            ShowInTaskbar = false;
            // Owned by the Revit main window handle; Refresh paints the window at once instead of
            // waiting for the message loop.
            Show(RuntimeSettings.Current.WindowHandle);
            Activate();
            Refresh();
            switch (_ProgressBarType)
            {
                case ProgressBarType.PERCENT_TEXT:
                    this.Percent.Visible = true;
                    this.Executed.Visible = true;
                    this.StepIndicator.Visible = true;
                    break;

                case ProgressBarType.PERCENT:
                    this.Percent.Visible = true;
                    this.Executed.Visible = true;
                    this.StepIndicator.Visible = false;
                    break;

                case ProgressBarType.TEXT:
                    this.Percent.Visible = false;
                    this.Executed.Visible = false;
                    this.StepIndicator.Visible = true;
                    break;
            }
        }
        protected void InitPercent(int maximum)
        {
            // A zero or negative maximum becomes 1, which keeps the divisor in PerformStep
            // positive; for example Start(0) makes the first step show 100 %.
            if (maximum <= 0)
            {
                maximum = 1;
            }
            _MaximumValueForPercent = maximum;
            _CurrentValueForPercent = 0;
        }
        #region Public methods.
        public void Start(int maximum, string currentText)
        {
            _ProgressBarType = ProgressBarType.PERCENT_TEXT;
            BeforeStart();
            InitPercent(maximum);
            SetText(currentText);
        }
        public void Start(int maximum)
        {
            _ProgressBarType = ProgressBarType.PERCENT;
            BeforeStart();
            InitPercent(maximum);
        }
        public void Start(string currentText)
        {
            // Text-only mode leaves the counter as it was, because InitPercent is not called.
            _ProgressBarType = ProgressBarType.TEXT;
            BeforeStart();
            Instance.SetText(currentText);
        }
        protected void CheckShown()
        {
            if (!_IsShown)
            {
                throw new Exception("Progress is not shown.");
            }
        }
        public void SetText(string currentText)
        {
            // Whitespace-only text counts as empty and throws even when the window is hidden,
            // because this check comes before the _IsShown test.
            currentText = currentText.Trim();
            if (currentText == "")
            {
                throw new Exception("String is empty.");
            }
            if (!_IsShown)
            {
                return;
            }
            this.StepIndicator.Text = currentText;
            Refresh();
            // DoEvents processes pending window messages so the new text is drawn while the caller
            // keeps the UI thread busy.
            System.Windows.Forms.Application.DoEvents();
        }
        public void PerformStep()
        {
            if (!_IsShown)
            {
                return;
            }
            _CurrentValueForPercent += 1;
            // Convert.ToInt32 rounds the ratio times 100, and it rounds halves to even: with
            // maximum 8, step 1 gives 12.5 and shows 12 %, and step 3 gives 37.5 and shows 38 %.
            this.Percent.Text = Convert.ToString(Convert.ToInt32(((double)_CurrentValueForPercent) / ((double)_MaximumValueForPercent) * 100)) + " %";
            Refresh();
            System.Windows.Forms.Application.DoEvents();
        }
        public void Stop()
        {
            if (!_IsShown)
            {
                return;
            }
            // After Close, clearing _Instance makes the next Instance access create a new form
            // instead of reusing this one.
            Close();
            this.StepIndicator.Text = "";
            _IsShown = false;
            _Instance = null;
        }
        #endregion
        #region Dispose.
        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Forms Designer generated code.
        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressBar));
            this.Executed = new System.Windows.Forms.Label();
            this.Percent = new System.Windows.Forms.Label();
            this.Step = new System.Windows.Forms.Label();
            this.StepIndicator = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Executed
            // 
            this.Executed.AutoSize = true;
            this.Executed.Location = new System.Drawing.Point(5, 16);
            this.Executed.Name = "Executed";
            this.Executed.Size = new System.Drawing.Size(67, 13);
            this.Executed.TabIndex = 1;
            resources.ApplyResources(this.Executed, "$this");
            this.Executed.Visible = false;
            // 
            // Percent
            // 
            this.Percent.AutoSize = true;
            this.Percent.Location = new System.Drawing.Point(100, 16);
            this.Percent.Name = "Percent";
            this.Percent.Size = new System.Drawing.Size(24, 13);
            this.Percent.TabIndex = 2;
            this.Percent.Text = "0 %";
            this.Percent.Visible = false;
            // 
            // Step
            // 
            this.Step.AutoSize = true;
            this.Step.Location = new System.Drawing.Point(5, 36);
            this.Step.Name = "Step";
            this.Step.Size = new System.Drawing.Size(0, 13);
            this.Step.TabIndex = 3;
            this.Step.Visible = false;
            // 
            // StepIndicator
            // 
            this.StepIndicator.Location = new System.Drawing.Point(5, 36);
            this.StepIndicator.Name = "StepIndicator";
            this.StepIndicator.Size = new System.Drawing.Size(242, 38);
            this.StepIndicator.TabIndex = 4;
            this.StepIndicator.Text = "Текущее состояние.";
            this.StepIndicator.Visible = false;
            // 
            // ProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(259, 83);
            this.ControlBox = false;
            this.Controls.Add(this.StepIndicator);
            this.Controls.Add(this.Step);
            this.Controls.Add(this.Percent);
            this.Controls.Add(this.Executed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressBar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
