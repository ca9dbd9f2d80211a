/*
 * Adds to MenuItemData the ConnectionString that GetManufacturers fills for each row.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class ManufacturerMenuItemData : MenuItemData
    {
        public string ConnectionString;
    }
}
