/*
 * Declares reading the signed-in user's settings and writing them back, with a bool for success.
 */
using BelleNix.Client.Model.Settings;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Repositories.Interfaces
{
    public interface IUserSettingsRepository
    {
        Task<UserSettings> GetUserSettings();
        Task<bool> UpdateUserSettings(UserSettings settings);
    }
}
