/*
 * Contract for a single test job. It links a vehicle to its emission and headlamp results, which
 * can be cleared separately, and adds the test number, site, state and shortcut accessors for
 * vehicle fields.
 */
namespace TorveDor.Data
{
    public interface IWorkOrder
    {
        IEmissionsTestResult GetEmissionTestResult();
        HeadlampTestResult GetHeadlampTestResult();
        void ClearEmissionsTestResult();
        void ClearHeadlampTestResult();
        IVehicle GetVehicle();
        string GetTestNumber();
        FuelType GetFuelType();
        /// <summary>
        /// The state type is nested in the WorkOrder class, so this contract depends on that class.
        /// </summary>
        WorkOrder.State GetState();
        string GetSiteNumber();
        bool IsValid();
        string GetVehicleMake();
        string GetVehicleModel();
        string GetVehicleVRM();
    }
}
