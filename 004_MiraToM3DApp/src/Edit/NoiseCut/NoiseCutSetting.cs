/*
 * Holds the two kinds of settings used by noise cut. NoiseCutParameter is the plain parameter set
 * of one cut. NoiseCutUIController fills it, DoFilter runs the cut with it, and OK compares a new
 * set with the one stored on the last filter step. NoiseCutSetting holds the dialog placement and
 * the preview window bounds, which are read from and written back to a SettingsWrapper.
 */
using System;
using MiraTo.M3DApp.M3DProperties;
using System.Drawing;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    #region ノイズカットパラメータ

    /// <summary>
    /// Mutable bag with no checks: the heights are stored exactly as given. In this code they come
    /// from the cutter heights, and the algorithm and height of a side matter only when that side's
    /// DoCut flag is set.
    /// </summary>
    public class NoiseCutParameter
    {
#region フィールド

        private NoiseCutTarget target;
        private bool doCutUpper;
        private NoiseCutAlgorithm upperAlgorithm;
        private int upperCutHeight;
        private bool doCutLower;
        private NoiseCutAlgorithm lowerAlgorithm;
        private int lowerCutHeight;
#endregion // フィールド

#region プロパティ

        public NoiseCutTarget Target
        {
            get
            {
                return target;
            }
            set
            {
                target = value;
            }
        }
        public bool DoCutUpper
        {
            get
            {
                return doCutUpper;
            }
            set
            {
                doCutUpper = value;
            }
        }
        public NoiseCutAlgorithm UpperAlgorithm
        {
            get
            {
                return upperAlgorithm;
            }
            set
            {
                upperAlgorithm = value;
            }
        }
        public int UpperCutHeight
        {
            get
            {
                return upperCutHeight;
            }
            set
            {
                upperCutHeight = value;
            }
        }
        public bool DoCutLower
        {
            get
            {
                return doCutLower;
            }
            set
            {
                doCutLower = value;
            }
        }
        public NoiseCutAlgorithm LowerAlgorithm
        {
            get
            {
                return lowerAlgorithm;
            }
            set
            {
                lowerAlgorithm = value;
            }
        }
        public int LowerCutHeight
        {
            get
            {
                return lowerCutHeight;
            }
            set
            {
                lowerCutHeight = value;
            }
        }

#endregion // プロパティ
    }

    #endregion // ノイズカットパラメータ

    /// <summary>
    /// Only window placement is kept here, not cut parameters. Copy and Clone move the dialog
    /// settings and the preview bounds together.
    /// </summary>
    public class NoiseCutSetting : ICloneable
    {
        private DataEditDialogSettings dialogSetting;
        /// <summary>
        /// Rectangle.Empty until Reload or the setter supplies saved bounds.
        /// </summary>
        private Rectangle previewDialogBounds = Rectangle.Empty;

        /// <summary>
        /// New instances always open centred on the parent. Reload later sets the location and size
        /// but does not change this default position.
        /// </summary>
        public NoiseCutSetting()
        {
            dialogSetting = new DataEditDialogSettings();
            dialogSetting.DialogDefaultPosition = DataEditDialogSettings.DefaultPosition.CenterParent;
        }

        public DataEditDialogSettings DialogSetting
        {
            get
            {
                return dialogSetting;
            }
        }

        public Rectangle PreviewDialogBounds
        {
            get
            {
                return previewDialogBounds;
            }
            set
            {
                previewDialogBounds = value;
            }
        }

        /// <summary>
        /// Reload and Save move the same three values in opposite directions, so a Save followed by
        /// a Reload gives back the same placement.
        /// </summary>
        public void Reload(SettingsWrapper _setting)
        {
            dialogSetting.SetDialogLocation(_setting.NoiseCutFormLocation);
            dialogSetting.SetDialogSize(_setting.NoiseCutFormSize);
            previewDialogBounds = _setting.NoiseCutPreviewFormBounds;
        }

        public void Save(SettingsWrapper _setting)
        {
            _setting.NoiseCutFormLocation = dialogSetting.GetDialogLocationSetting();
            _setting.NoiseCutFormSize = dialogSetting.GetDialogSizeSetting();
            _setting.NoiseCutPreviewFormBounds = previewDialogBounds;
        }

        #region ICloneable メンバ

        /// <summary>
        /// Builds a new instance, with its own default dialog settings, and then copies this one
        /// into it, so the clone does not share the DataEditDialogSettings object.
        /// </summary>
        public object Clone()
        {
            NoiseCutSetting ret = new NoiseCutSetting();
            ret.Copy(this);
            return ret;
        }

        /// <summary>
        /// The preview bounds are a struct and copy by value; the dialog settings are copied
        /// through their own Copy method.
        /// </summary>
        public void Copy(NoiseCutSetting src)
        {
            dialogSetting.Copy(src.dialogSetting);
            previewDialogBounds = src.previewDialogBounds;
        }

        #endregion
    }
}
