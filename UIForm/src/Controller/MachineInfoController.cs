/*
 * Tells the business layer that a machine's update has finished and returns whether the call
 * succeeded.
 */
using LogicLayer;

namespace UIForm.Controller
{
    public static class MachineInfoController
    {
        public static bool SetUpdateFinish(string machinecode)
        {
            return new MachineInfo().SetUpdateFinish(machinecode);
        }
    }
}
