/*
 * Asks the business layer to stop the manager service and returns whether it succeeded.
 */
using LogicLayer;

namespace UIForm.Controller
{
    public static class ServiceManagerController
    {
        public static bool StopManagerService()
        {
            return new ServiceManager().StopManagerService();
        }
    }
}
