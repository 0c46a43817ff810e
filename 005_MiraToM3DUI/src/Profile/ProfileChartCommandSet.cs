using System.Collections.Generic;

using MiraTo.M3DUI.Profile.Angle;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Radius;
using MiraTo.M3DUI.Profile.StepHigh;

using MiraTo.M3DUI.CommandComponents;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile
{
	/// <summary>
	/// yʃNR}hZbg
	/// </summary>
	public class ProfileChartCommandSet
	{
		/// <summary>
		/// µå¤ðIð·éR}h
		/// </summary>
		private SelectedCommandComponent<ProfileChartModeIndex> modeCommand;
		/// <summary>
		/// \è¹ÝÊ(Bottom)ÑÌ_Ì â³è·éR}h
		/// </summary>
		private CommandComponent settingCommand;
		/// <summary>
		/// ¹út@CÆµÄÛ¶·é
		/// </summary>
		private CommandComponent saveChartImageCommand;
		/// <summary>
		/// ¹úä³×ê½l`®lÅCSVt@CÆµÄÛ¶·é
		/// </summary>
		private CommandComponent saveProfileCsvCommand; 
		/// <summary>
		/// ³é½l
		/// </summary>
		private CheckedCommandComponent applyCorrectCommand;
		/// <summary>
		/// X ð³è·éR}hÏX
		/// </summary>
		private CommandComponent correctSlopeCommand;
		/// <summary>
		/// `[g{[hÌg åÇÁ·éï®T|[g
		/// </summary>
		private ChartMagnificationCommandSet chartMagnificationCommandSet;
		/// <summary>
		/// è³l}`\¦t O
		/// </summary>
		private CheckedCommandComponent showMeasureFigureCommand;
		/// <summary>
		/// \¦t O
		/// </summary>
		private CheckedCommandComponent showHistoryCommand;

	
		/// <summary>
		///  löÌèèH´ÉèÅès¤vðûðµ½É   
		/// </summary>
		private CheckedCommandComponent roughnessMeasurementEnableCommand; //@@roughness

		/// <summary>
		/// JbgIt Gð\¦·é×ÌR}h
		/// </summary>
		private SelectedCommandComponent<ProfileRouchnessCutoffValue> cutoffCommand;

		/// <summary>
		/// övæûðã\ß©ç\½¦µ½vöÈ\¦·éR}h
		/// </summary>
		private CheckedCommandComponent showRoughnessCurveCommand;

		/// <summary>
		/// öæûðã\ß©ç\½¦µ½eöÈ\¦·éR}h
		/// </summary>
		private CheckedCommandComponent showWavinessCurveCommand;

		/// <summary>
		/// }[«R}hSbg
		/// </summary>
		private HorizontalCursorCommandSet hCursorCommands;

		/// <summary>
		/// ¤vðæ«Ìåé³ðrtÉÓðp  ·é
		/// </summary>
		private CheckedCommandComponent vCursorFixedWidthCommand;

		/// <summary>
		/// pxÌè_
		/// </summary>
		private SelectedCommandComponent<ProfileAnglePointsIndex> anglePointsCommand;

		/// <summary>
		/// pxÌè_Ì¯ðs¤
		/// </summary>
		private CommandComponent clearAnglePointsCommand;


		/// <summary>
		/// Ìè_
		/// </summary>
		private SelectedCommandComponent<ProfileRadiusPointsIndex> radiusPointsCommand;

		/// <summary>
		/// Ìè_Ì¯ðs¤
		/// </summary>
		private CommandComponent clearRadiusPointsCommand;



		/// <summary>
		/// Æµ½ÌmCü3_Ìè_ól¦ZbgµA
		/// ¿ÈÌ}è¶³³ðÄvZ·éB
		/// </summary>
		private CommandComponent cmdRadiusMemoryCondition;

		/// <summary>
		/// ÚÌvZð{·©ÉJµÄ
		/// Ý³ê½mCü3_Ì
		/// è_ól¦ZbgÆÄÉÉB
		/// </summary>
		private CommandComponent cmdRadiusCancelMemoryCondition;


		/// <summary>
		/// This list holds the controls whose Visible follows RadiusMemoryConditionVisible. It is
		/// filled only through AddRadiusMemoryConditionVisibleLinkedControl.
		/// </summary>
		private List<Control> radiusMemoryConditionVisibleLinkedControls;


		/// <summary>
		/// Â\èÝÊÌÆµÄÝê½ÌÌô³ðÄvZ·ðw¦µÄ­¾³¢B
		/// 
		/// ÅÉ<see cref="P:ProfileEvaluation.StepHigh.ProfileStepHighAreasProcess.StepHighAreas"/>turÄA
		/// Ý³ê½ôÍÌ_ðw·éÆÂ\èÝÊÌÆµÄÜ·B
		/// 
		/// ZbgÆÉêS{ÌÅÙèCü¨÷èCü¨ÊèÊCü¨­ÝÈóÔ}èÔ采ÌIðwÄ­¾³¢B
		/// ¿È}è¶Ýôð·©ÉÆêS{Â\èÝÊÅÍÈÌ_ÆÜ·B
		/// </summary>
		private SelectedCommandComponent<ProfileStepHighAreasIndex> stepHighAreasCommand;

		/// <summary>
		/// <see cref="P:ProfileEvaluation.StepHigh.ProfileStepHighAreasProcess.StepHighAreas"/>turÄÔìÝê½Ì¯ðs¤
		/// </summary>
		private CommandComponent clearStepHighAreasCommand; 

		/// <summary>
		/// Â\èÝÊÌÆµwidthP  o×ÞÁ{Â\èÝÊÌÆµwidthQð\¦·éR}h
		/// </summary>
		private CheckedCommandComponent width1VisibleCommand;
		/// <summary>
		/// Â\èÝÊÌÆµwidthQ o×ÞÁ{Â\èÝÊÌÆµwidthPð\¦·éR}h
		/// </summary>
		private CheckedCommandComponent width2VisibleCommand;

		/// <summary>
		/// LEÉwèÌÅÍµ½Ô×oÑúÌl`®ì¬/
		/// </summary>
		protected ExtendProfileCommandSet extendCommands;

		/// <summary>
		/// r\¦R}hÌIð
		/// </summary>
		ProfileComparisonCommandSet profileComparisonCommands;

		/// <summary>
		/// This passes null so that Initialize creates a fresh saveChartImageCommand. The cast
		/// picks the CommandComponent overload.
		/// </summary>
		public ProfileChartCommandSet()
			:this((CommandComponent)null)
		{
		}

		/// <summary>
		/// NX \z
		/// </summary>
		/// <param name="_saveChartImageCommand">摜ArRg(HV¾SuNxÅÍ½CgAgµoèByΊ´Ícy(uċóΪP)vJ½)</param>
		public ProfileChartCommandSet(CommandComponent _saveChartImageCommand)
		{
			// This must be assigned before Initialize runs, because Initialize only creates a
			// default when this field is still null. Swapping the two lines would always discard
			// the supplied command.
			this.saveChartImageCommand = _saveChartImageCommand;
			// Initialize creates every other command. Members that depend on them must not be used
			// before this call.
			this.Initialize();
		}

		/// <summary>
		/// ¶¬
		/// </summary>
		protected void Initialize()
		{
			// Initialize assigns new instances to every field. Calling it again replaces the
			// commands that callers already hold or are subscribed to. It also clears the linked
			// control list, but it keeps a non-null saveChartImageCommand.
			this.modeCommand = new SelectedCommandComponent<ProfileChartModeIndex>();
			this.applyCorrectCommand = new CheckedCommandComponent();
			this.correctSlopeCommand = new CommandComponent();

			this.chartMagnificationCommandSet = new ChartMagnificationCommandSet();
			this.hCursorCommands = new HorizontalCursorCommandSet();
			this.vCursorFixedWidthCommand = new CheckedCommandComponent();

			this.saveProfileCsvCommand = new CommandComponent();

			this.showMeasureFigureCommand = new CheckedCommandComponent();
			this.showHistoryCommand = new CheckedCommandComponent();

			//@@roughness vwÅÇÁ
			this.roughnessMeasurementEnableCommand = new CheckedCommandComponent();
			// The selector must exist before the default cutoff is set through CutoffCommand
			// further down.
			this.cutoffCommand = new SelectedCommandComponent<ProfileRouchnessCutoffValue>();

			this.showRoughnessCurveCommand = new CheckedCommandComponent();
			this.showWavinessCurveCommand = new CheckedCommandComponent();

			this.settingCommand = new CommandComponent();

			this.anglePointsCommand = new SelectedCommandComponent<ProfileAnglePointsIndex>();
			this.clearAnglePointsCommand = new CommandComponent();

			this.radiusPointsCommand = new SelectedCommandComponent<ProfileRadiusPointsIndex>();
			this.clearRadiusPointsCommand = new CommandComponent();
			this.cmdRadiusMemoryCondition = new CommandComponent();
			this.cmdRadiusCancelMemoryCondition = new CommandComponent();

			// A new list here means any controls linked earlier are forgotten if Initialize runs
			// again.
			this.radiusMemoryConditionVisibleLinkedControls = new List<Control>();

			this.stepHighAreasCommand = new SelectedCommandComponent<ProfileStepHighAreasIndex>();
			this.clearStepHighAreasCommand = new CommandComponent();

			this.width1VisibleCommand = new CheckedCommandComponent();
			this.width2VisibleCommand = new CheckedCommandComponent();
			// This keeps the supplied image-save command when one was passed in. Otherwise it
			// provides a default, so SaveChartImageCommand is never null after construction.
			if (null == this.saveChartImageCommand)
				this.saveChartImageCommand = new CommandComponent();
			// Any extendCommands assigned earlier, including by a derived class, are replaced
			// here.
			this.extendCommands = new ExtendProfileCommandSet();

			//@@roughness 
			this.CutoffCommand.SelectedValue = new ProfileRouchnessCutoffValue(false, 80);

			// This is created last, but nothing here depends on that order.
			this.profileComparisonCommands = new ProfileComparisonCommandSet();

		}

		
		#region vpeB

		/// <summary>
		/// µåØèÖ¦pÌR}h
		/// </summary>
		public SelectedCommandComponent<ProfileChartModeIndex> ModeCommand
		{ get { return this.modeCommand; } }

		/// <summary>
		/// ûüû³v/
		/// </summary>
		public CheckedCommandComponent ApplyCorrectCommand
		{ get { return this.applyCorrectCommand; } }

		/// <summary>
		/// X ð³è·éR}hÏX
		/// </summary>
		/// <remarks>
		/// Ìpr[ÍèÅJLZ·éêÉmFR}huô¡ÊXèvÌ»@ÉgpÜ·B
		/// </remarks>
		public CommandComponent CorrectSlopeCommand
		{ get { return this.correctSlopeCommand; } }
		
		/// <summary>
		/// `[g{[hÌg åÇÁ·éï®T|[g
		/// </summary>
		public ChartMagnificationCommandSet ChartMagnificationCommands
		{ get { return this.chartMagnificationCommandSet; } }
		
		/// <summary>
		/// `[ggåR}h
		/// </summary>
		/// <remarks>g{[hðg¦Ü·</remarks>
		public CommandComponent MagnifyCommand
		{ get { return this.chartMagnificationCommandSet.MagnifyCommand; } }

		/// <summary>
		/// `[gkR}h
		/// </summary>
		/// <remarks>g{[hðk¦Ü·</remarks>
		public CommandComponent ReduceCommand
		{ get { return this.chartMagnificationCommandSet.ReduceCommand; } }

		/// <summary>
		/// `[gnɶ·©
		/// </summary>
		/// <remarks>ÈÍÌÝÊÆlðét[Ì`[gÌÍÍÉæÅ·B</remarks>
		public CommandComponent OptimizeCommand
		{ get { return this.chartMagnificationCommandSet.OptimizeCommand; } }

		/// <summary>
		/// ¹úÌÝÊ¤æ`èÅ\¦
		/// </summary>
		public CheckedCommandComponent OriginalRatioCommand
		{ get { return this.chartMagnificationCommandSet.OriginalRatioCommand; } }

		/// <summary>
		/// `[gÌgåô ol¦ê³¹æ´©
		/// </summary>
		public ValuedCommandComponent HorizontalMagnificationCommand
		{ get { return this.chartMagnificationCommandSet.HorizontalMagnificationCommand; } }

		/// <summary>
		/// `[gÌgåi ol¦ê³¹æ´©
		/// </summary>
		public ValuedCommandComponent VerticalMagnificationCommand
		{ get { return this.chartMagnificationCommandSet.VerticalMagnificationCommand; } }

		/// <summary>
		/// veð\¦·éÏXͤʽO
		/// </summary>
		public CheckedCommandComponent ShowRoughnessCurveCommand
		{ get { return this.showRoughnessCurveCommand; } }

		/// <summary>
		/// è³l}`\¦t O
		/// </summary>
		public CheckedCommandComponent ShowMeasureFigureCommand
		{ get { return this.showMeasureFigureCommand; } }
		
		/// <summary>
		/// \¦t O
		/// </summary>
		public CheckedCommandComponent ShowHistoryCommand
		{ get { return this.showHistoryCommand; } }

		/// <summary>
		/// L¨³l}`\¦t O
		/// </summary>
		public CheckedCommandComponent RoughnessMeasurementEnableCommand
		{ get { return this.roughnessMeasurementEnableCommand; } }
	
		/// <summary>
		/// JbgIt GR}h
		/// </summary>
		public SelectedCommandComponent<ProfileRouchnessCutoffValue> CutoffCommand
		{ get { return this.cutoffCommand; } }

		/// <summary>
		/// öÈ\¦·éÏXͤʽO
		/// </summary>
		public CheckedCommandComponent ShowWavinessCurveCommand
		{ get { return this.showWavinessCurveCommand; } }

		/// <summary>
		/// è_Ì¯ðs¤R}h
		/// </summary>
		public CommandComponent SettingCommand
		{ get { return this.settingCommand; } }

		/// <summary>
		/// }[«R}hQ
		/// </summary>
		public HorizontalCursorCommandSet HorizontalCursorCommands
		{ get { return this.hCursorCommands; } }

		/// <summary>
		/// Lv«ÌåêÅè¹æ¤
		/// </summary>
		/// <remarks>
		/// Ã«ÍCAVæ«Ìå§xðÏXÅ«ÈÆãÁµÄmFµÄ­¾³¢B
		/// Ì¯]ÌÍÈ¯êÎÈèÜ¹óB
		/// </remarks>
		public CheckedCommandComponent VCursorFixedWidthCommand
		{ get { return this.vCursorFixedWidthCommand; } }

		/// <summary>
		/// ¹úäÌl`®lð
		/// CSVÅt@CÉIo
		/// </summary>
		public CommandComponent SaveProfileCsvCommand
		{ get { return this.saveProfileCsvCommand; } }

		/// <summary>
		/// ¹ú÷èÁèR}h
		/// </summary>
		public SelectedCommandComponent<ProfileAnglePointsIndex> AnglePointsCommand
		{ get { return this.anglePointsCommand; } }

		/// <summary>
		/// pxÌè_Ì¯ðs¤
		/// </summary>
		public CommandComponent ClearAnglePointsCommand
		{ get { return this.clearAnglePointsCommand; } }

		/// <summary>
		/// ¹ú÷è¡èR}h
		/// </summary>
		public SelectedCommandComponent<ProfileRadiusPointsIndex> RadiusPointsCommand
		{ get { return this.radiusPointsCommand; } }

		/// <summary>
		/// Ìè_Ì¯ðs¤
		/// </summary>
		public CommandComponent ClearRadiusPointsCommand
		{ get { return this.clearRadiusPointsCommand; } }

		/// <summary>
		/// Ìmð§¿Æµéð½é
		/// </summary>
		/// <remarks>
		/// <seealso cref="P:ProfileEvaluation.Operation.ProfileRadiusProcess.MemoryCondition"/>
		/// </remarks>
		public bool RadiusMemoryConditionVisible
		{ 
			// This property is write-only. Setting it affects only controls linked so far;
			// controls added afterwards keep their own Visible state until the next set.
			set 
			{
				// Setting the same value twice simply reapplies it to every linked control.
				foreach(var c in radiusMemoryConditionVisibleLinkedControls )
				{
					// A control that has been disposed or added twice is visited as stored, once
					// per list entry.
					c.Visible = value;
				}
				// The memory and cancel commands are always shown or hidden together with the
				// linked controls.
				this.cmdRadiusMemoryCondition.Visible = value;
				this.cmdRadiusCancelMemoryCondition.Visible = value;
			}
		}

		/// <summary>
		/// Æµ½ÌmCü3_Ìè_ól¦ZbgµA
		/// ¿ÈÌ}è¶³³ðÄvZ·éB
		/// </summary>
		public CommandComponent RadiusMemoryConditionCommand
		{ get { return this.cmdRadiusMemoryCondition; } }

		/// <summary>
		/// ÚÌvZð{·©ÉJµÄ
		/// Ý³ê½mCü3_Ì
		/// è_ól¦ZbgÆÄÉÉB
		/// </summary>
		public CommandComponent RadiusCancelMemoryConditionCommand
		{ get { return this.cmdRadiusCancelMemoryCondition; } }

		/// <summary>
		/// Â\èÝÊÌÆµÄÝê½ÌÌô³ðÄvZ·ðw¦
		/// 
		/// ÅÉ<see cref="P:ProfileEvaluation.StepHigh.ProfileStepHighAreasProcess.StepHighAreas"/>turÄ
		/// AÝ³ê½ôÍÌ_ðw·éÆ
		/// Â\èÝÊÌÆµÄÜ·B
		/// 
		/// ZbgÆÉêS{ÌÅÙèCü¨÷èCü¨ÊèÊCü¨­ÝÈóÔ}èÔ采ÌIðwÄB
		/// ¿È}è¶Ýôð·©ÉÆêS{Â\èÝÊÅÍÈÌ_ÆÜ·B
		/// </summary>
		public SelectedCommandComponent<ProfileStepHighAreasIndex> StepHighAreasCommand
		{ get { return this.stepHighAreasCommand; } }

		/// <summary>
		/// <seealso cref="P:ProfileEvaluation.StepHigh.ProfileStepHighAreasProcess.StepHighAreas"/>
		/// turÄÔìÝê½Ì¯ðs¤
		/// </summary>
		public CommandComponent ClearStepHighAreasCommand
		{ get { return this.clearStepHighAreasCommand; } }

		/// <summary>
		/// Â\èÝÊÌÆµwidthPð\¦·éR}h
		/// </summary>
		public CheckedCommandComponent Width1VisibleCommand
		{ get { return this.width1VisibleCommand; } }
		
		/// <summary>
		/// Â\èÝÊÌÆµwidthQð\¦·éR}h
		/// </summary>
		public CheckedCommandComponent Width2VisibleCommand
		{ get { return this.width2VisibleCommand; } }

		/// <summary>
		/// ¹út@CÆµÄÛ¶·é
		/// </summary>
		public CommandComponent SaveChartImageCommand
		{ get { return this.saveChartImageCommand; } }

		/// <summary>
		/// oÑúÌÌ³ðgåµÄvZ©âJµÄvZµv/
		/// </summary>
		public ExtendProfileCommandSet ExtendCommands
		{
			// This returns the current instance. Initialize replaces it, so a reference held from
			// before a re-initialization is stale.
			get { return extendCommands; }
		}

		/// <summary>
		/// This has the same lifetime caveat as ExtendCommands. The instance is created in
		/// Initialize.
		/// </summary>
		public ProfileComparisonCommandSet ProfileComparisonCommands
		{
			get { return profileComparisonCommands; }
		}

		#endregion

		#region µú\b h

		/// <summary>
		/// Duplicates and nulls are not checked. A null entry makes the
		/// RadiusMemoryConditionVisible setter throw when it reaches that entry.
		/// </summary>
		public void AddRadiusMemoryConditionVisibleLinkedControl(Control ctrl)
		{
			// The added control is not set to the current visibility. It changes only on the next
			// RadiusMemoryConditionVisible set.
			this.radiusMemoryConditionVisibleLinkedControls.Add(ctrl);
		}

		#endregion
	}
}
