/*
 * Forwards settings reads and writes to a concrete UserSettingsService, taken directly rather than
 * through an interface. The repository adds no caching or checks of its own and returns the
 * service's results unchanged.
 */
using BelleNix.Client.Model.Settings;
using BelleNix.Client.Repository.Repositories.Interfaces;
using BelleNix.Client.Repository.Server.UserSettings;
using System;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Repositories
{
    public class UserSettingsRepository : IUserSettingsRepository
    {
        private UserSettingsService _userSettingsService;

        public UserSettingsRepository(UserSettingsService userSettingsService)
        {
            _userSettingsService = userSettingsService;
        }

        public async Task<UserSettings> GetUserSettings()
        {
            return await _userSettingsService.GetUserSettings();
        }

        public async Task<bool> UpdateUserSettings(UserSettings settings)
        {
            return await _userSettingsService.UpdateUserSettings(settings);
        }
    }
}
