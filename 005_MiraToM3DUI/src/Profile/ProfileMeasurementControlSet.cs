/*
 * Lets the caller switch profile measurement tabs on or off and set their message text and width
 * colours without touching the controls directly. Each Enabled flag is not stored; it is read from
 * whether its page is currently in the measurement tab control's page collection, and setting it
 * adds or removes that page. Extended profile types and tool pages are passed straight through to
 * the extended profile tab control. All controls are supplied by the caller and only referenced
 * here.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DUI.Profile
{
	public class ProfileMeasurementControlSet
	{
        private readonly TabControl tabMeasure;
        private readonly ExtendProfileToolTabControl tabExtendProfile;
        private readonly TabPage tpgExtend;
        private readonly TabPage tpgAngle;
        private readonly TabPage tpgRadius;
        private readonly TabPage tpgStepHigh;
        private readonly TabPage tpgWidth;
        private readonly Control ctrExtendMessage;
        private readonly Control ctrStepHighMessage;
        private readonly Control ctrWidth1Color;
        private readonly Control ctrWidth2Color;
        private readonly Control ctrComparisonMessage;

        /// <summary>
        /// Stores the references without null checks, so a null argument only fails when the member
        /// that uses it runs; note the comparison message comes before the two colour controls, so
        /// positional callers must follow this order.
        /// </summary>
        public ProfileMeasurementControlSet(TabControl tabMeasure,
                                            ExtendProfileToolTabControl tabExtendProfile,
											TabPage tpgExtend, TabPage tpgAngle, TabPage tpgRadius, TabPage tpgStepHigh, TabPage tpgWidth,
											Control ctrExtendMessage, Control ctrStepHighMessage, Control ctrComparisonMessage,
											Control ctrWidth1Color, Control ctrWidth2Color)
        {
            this.tabMeasure = tabMeasure;
            this.tabExtendProfile = tabExtendProfile;
            this.tpgExtend = tpgExtend;
            this.tpgAngle = tpgAngle;
            this.tpgRadius = tpgRadius;
            this.tpgStepHigh = tpgStepHigh;
            this.tpgWidth = tpgWidth;
            this.ctrExtendMessage = ctrExtendMessage;
			this.ctrStepHighMessage = ctrStepHighMessage;
			this.ctrComparisonMessage = ctrComparisonMessage;

            this.ctrWidth1Color = ctrWidth1Color;
            this.ctrWidth2Color = ctrWidth2Color;
        }

        public bool ExtendEnabled
        {
            // Derived from the page collection, so a page removed or added elsewhere is reflected
            // here too.
            get => this.tabMeasure.TabPages.Contains(this.tpgExtend);
            set
            {
                // Skips the call when the state already matches, so setting true twice does not
                // add the page a second time.
                if (value != this.ExtendEnabled)
                {
                    if (value)
                    {
                        // Add appends to the end of the collection, so a re-enabled page lands
                        // after the pages still present; for example, disabling Extend and
                        // re-enabling it while Angle is shown puts Extend after Angle.
                        this.tabMeasure.TabPages.Add(this.tpgExtend);
                    }
                    else
                    {
                        this.tabMeasure.TabPages.Remove(this.tpgExtend);
                    }
                }
            }
        }

        public bool AngleEnabled
        {
            // Same add/remove pattern as ExtendEnabled, applied to the angle page.
            get => this.tabMeasure.TabPages.Contains(this.tpgAngle);
            set
            {
                if (value != this.AngleEnabled)
                {
                    if (value)
                    {
                        this.tabMeasure.TabPages.Add(this.tpgAngle);
                    }
                    else
                    {
                        this.tabMeasure.TabPages.Remove(this.tpgAngle);
                    }
                }
            }
        }

        public bool RadiusEnabled
        {
            // Same pattern for the radius page; the setter compares against this getter first.
            get => this.tabMeasure.TabPages.Contains(this.tpgRadius);
            set
            {
                if (value != this.RadiusEnabled)
                {
                    if (value)
                    {
                        this.tabMeasure.TabPages.Add(this.tpgRadius);
                    }
                    else
                    {
                        this.tabMeasure.TabPages.Remove(this.tpgRadius);
                    }
                }
            }
        }

        public bool StepHighEnabled
        {
            get => this.tabMeasure.TabPages.Contains(this.tpgStepHigh);
            set
            {
                if (value != this.StepHighEnabled)
                {
                    if (value)
                    {
                        this.tabMeasure.TabPages.Add(this.tpgStepHigh);
                    }
                    else
                    {
                        this.tabMeasure.TabPages.Remove(this.tpgStepHigh);
                    }
                }
            }
        }

        public bool WidthEnabled
        {
            // Same pattern for the width page, which pairs with the two width colour swatches
            // below.
            get => this.tabMeasure.TabPages.Contains(this.tpgWidth);
            set
            {
                if (value != this.WidthEnabled)
                {
                    if (value)
                    {
                        this.tabMeasure.TabPages.Add(this.tpgWidth);
                    }
                    else
                    {
                        this.tabMeasure.TabPages.Remove(this.tpgWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches a fresh array from the extended profile tab control on every read rather than
        /// caching it.
        /// </summary>
        public IExtendProfileType[] ExtendProfileTypes => this.tabExtendProfile.GetExtendProfileTypes();


        public Color Width1Color
        {
            // The colour is the swatch control's background, so setting it repaints that control
            // in the chosen colour.
            get => this.ctrWidth1Color.BackColor;
            set => this.ctrWidth1Color.BackColor = value;
        }

        public Color Width2Color
        {
            get => this.ctrWidth2Color.BackColor;
            set => this.ctrWidth2Color.BackColor = value;
        }

        public void ShowExtendMessage(string _message)
        {
            this.ctrExtendMessage.Text = _message;
            // Refresh repaints at once, so the message shows even while the caller keeps the UI
            // thread busy; the step-height and comparison messages skip this and appear at the
            // next normal paint.
            this.ctrExtendMessage.Refresh();
        }

		public void ShowStepHighMessage(string _message)
		{
            this.ctrStepHighMessage.Text = _message;
        }

        public void ShowComparisonMessage(string _message)
        {
            this.ctrComparisonMessage.Text = _message;
        }

        /// <summary>
        /// ExtendProfileTab내에 사용자 지정Tool을 추가한다.
        /// </summary>
        /// <param name="tabPageControl">Tool TabPage</param>
        public void AddExtendProfileTool(ExtendProfileToolTabPageControl tabPageControl)
		{
            // Delegates to the extended profile tab control, which owns how the tool page is
            // placed.
            this.tabExtendProfile.AddToolTabPage(tabPageControl);
		}

        public void SetExtendProfileTypes(IExtendProfileType[] types)
        {
            // Replaces the types held by the extended profile tab control; ExtendProfileTypes then
            // reads them back from it.
            this.tabExtendProfile.SetExtendProfileTypes(types);
        }
    }
}
