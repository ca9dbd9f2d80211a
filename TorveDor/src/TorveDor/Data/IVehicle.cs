/*
 * Read-only vehicle identity and registration details, plus a validity check whose criteria are
 * left to implementers.
 */
namespace TorveDor.Data
{
    public interface IVehicle
    {
        string GetMake();

        string GetModel();

        string GetVRM();

        string GetVIN();

        string GetFirstRegistrationDate();

        FuelType GetFuelType();

        string GetVehicleClass();

        bool IsValid();
    }
}
