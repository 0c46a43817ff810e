/*
 * Groups the wear-measurement commands: a selection command for the method, plus the Vsi and valve
 * command sets passed in by the caller. The method command is created here. The two sub-sets are
 * stored as given, without a null check, and their properties return them unchanged.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Profile.Extend.ValnoTec
{
    /// <summary>
    /// 摩耗量計測のコマンドセット：計測方法（Vsi／バルブ）の選択と、方法ごとのコマンドセット
    /// </summary>
    public class ExtendValnoTecCommandSet : IExtendProfileCommandSet
    {
        private readonly SelectedCommandComponent<ExtendValnoTecMethods> methodCommand;
        private readonly ExtendValnoTecVsiCommandSet vsiCommands;
        private readonly ExtendValnoTecValveCommandSet valveCommands;

        public ExtendValnoTecCommandSet(ExtendValnoTecVsiCommandSet _vsiCommands, ExtendValnoTecValveCommandSet _valveCommands)
        {
            methodCommand = new SelectedCommandComponent<ExtendValnoTecMethods>();
            vsiCommands = _vsiCommands;
            valveCommands = _valveCommands;
        }

        /// <summary>
        /// This only holds the selection. The class attaches no handler to it, so any reaction to a
        /// method switch has to come from its subscribers.
        /// </summary>
        public SelectedCommandComponent<ExtendValnoTecMethods> MethodCommand
        {
            get { return methodCommand; }
        }

        public ExtendValnoTecVsiCommandSet VsiCommands
        {
            get { return vsiCommands; }
        }

        public ExtendValnoTecValveCommandSet ValveCommands
        {
            get { return valveCommands; }
        }
    }
}
