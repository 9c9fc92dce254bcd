/*
 * Contract for a service that writes pending mouse wheel settings.
 */
namespace QuavaNex.Services.Interfaces
{
    public interface IWheelService
    {
        void SaveWheelChanges();
    }
}
