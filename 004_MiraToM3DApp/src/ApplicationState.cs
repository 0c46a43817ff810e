/*
 * Groups the working state of each measurement task (profile, area height, circle, line
 * intersection, relative point and simple profile) into one object. The constructor creates each
 * state object once, and the getters always return those same instances. Copy and Clone move
 * values between instances by copying into them. Write and Read move the first five through a
 * SettingsWrapper in the same order. The simple profile state is never written or read here, so it
 * lives only in memory.
 */
using System;
using MiraTo.M3DApp.PointHeightEx.CircleMeasurement;
using MiraTo.M3DApp.PointHeightEx.LineIntersection;
using MiraTo.M3DApp.PointHeightEx.RelativePoint;
using System.Resources;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.AreaHeight;
using MiraTo.M3DApp.SimpleProfile;
using MiraTo.M3DApp.M3DProperties;
using Logging;

namespace MiraTo.M3DApp
{
    /// <summary>
    /// アプリケーション状態を保持するクラス。
    /// </summary>
    public class ApplicationState : System.ICloneable
    {
        /// <summary>
        /// プロファイル
        /// </summary>
        private ProfileState profileState;

        /// <summary>
        /// 領域高さ
        /// </summary>
        private AreaHeightState areaHeightState;

        /// <summary>
        /// 円中心点
        /// </summary>
        private CircleState circleState;

        /// <summary>
        /// 直線交点
        /// </summary>
        private LineIntersectionState lineIntersectionState;

        /// <summary>
        /// 相対点
        /// </summary>
        private RelativePointState relativePointState;

        /// <summary>
        /// 標準プロファイル抽出
        /// </summary>
        private SimpleProfileState simpleProfileState;



        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ApplicationState()
        {
            // Every field gets its object here and is never reassigned afterwards, so references
            // obtained from the getters stay live across Copy and Read.
            this.profileState = new ProfileState();
            this.areaHeightState = new AreaHeightState();
            this.circleState = new CircleState();
            this.lineIntersectionState = new LineIntersectionState();
            this.relativePointState = new RelativePointState();
            this.simpleProfileState = new SimpleProfileState();
        }

        /// <summary>
        /// プロファイル状態を取得します。
        /// </summary>
        public ProfileState Profile
        {
            get
            {
                return this.profileState;
            }
        }

        /// <summary>
        /// 領域高さ状態を取得します。
        /// </summary>
        public AreaHeightState AreaHeight
        {
            get
            {
                return this.areaHeightState;
            }
        }

        /// <summary>
        /// 円中心点状態を取得します。
        /// </summary>
        public CircleState Circle
        {
            get
            {
                return this.circleState;
            }
        }

        /// <summary>
        /// 直線交点状態を取得します。
        /// </summary>
        public LineIntersectionState LineIntersection
        {
            get
            {
                return this.lineIntersectionState;
            }
        }

        /// <summary>
        /// 相対点状態を取得します。
        /// </summary>
        public RelativePointState RelativePoint
        {
            get
            {
                return this.relativePointState;
            }
        }

        /// <summary>
        /// 標準プロファイル抽出状態を取得します。
        /// </summary>
        public SimpleProfileState SimpleProfile
        {
            get
            {
                return this.simpleProfileState;
            }
        }

        /// <summary>
        /// このApplicationStateオブジェクトと同じ値を持つ
        /// 新しいApplicationStateオブジェクトを作成して返します。
        /// </summary>
        /// <returns>このApplicationStateオブジェクトと同じ値を持つ
        /// 新しいApplicationStateオブジェクト</returns>
        public object Clone()
        {
            // A new instance supplies fresh state objects and Copy fills them, so the clone shares
            // no top-level state object with the source.
            ApplicationState clone = new ApplicationState();
            clone.Copy(this);
            return clone;
        }

        /// <summary>
        /// 指定したApplicationStateオブジェクトの値をコピーします。
        /// </summary>
        public void Copy(ApplicationState src)
        {
            // Copies into the existing objects rather than swapping references. src must be
            // non-null, and its simple profile state is copied too, even though it is never
            // persisted.
            this.profileState.Copy(src.profileState);
            this.areaHeightState.Copy(src.areaHeightState);
            this.circleState.Copy(src.circleState);
            this.lineIntersectionState.Copy(src.lineIntersectionState);
            this.relativePointState.Copy(src.relativePointState);
            this.simpleProfileState.Copy(src.simpleProfileState);
        }

        /// <summary>
        /// 各計測タスクの状態をユーザー設定オブジェクトに書き込みます。
        /// </summary>
        public void Write(SettingsWrapper settings)
        {
            // This method does not call settings.Save, so the values reach the file only when the
            // caller saves the wrapper.
            this.profileState.Write(settings);
            this.areaHeightState.Write(settings);
            this.circleState.Write(settings);
            this.lineIntersectionState.Write(settings);
            this.relativePointState.Write(settings);
            //標準プロファイル抽出の状態は読み書きしない
        }

        /// <summary>
        /// 各計測タスクの状態をユーザー設定ファイルから読み込みます。
        /// </summary>
        public void Read(SettingsWrapper settings)
        {
            // Reads the same five states that Write stores; the simple profile state keeps
            // whatever it held in memory.
            this.profileState.Read(settings);
            this.areaHeightState.Read(settings);
            this.circleState.Read(settings);
            this.lineIntersectionState.Read(settings);
            this.relativePointState.Read(settings);
        }
    }
}
