using BelleNix.Client.Model.Settings;
using BelleNix.Client.Repository.Repositories.Interfaces;
using BelleNix.Client.Repository.Server.UserSettings;
using System;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Repositories
{
    /// <summary>
    /// A pass-through to UserSettingsService.
    /// </summary>
    public class UserSettingsRepository : IUserSettingsRepository
    {
        private UserSettingsService _subscriptionService;

        public UserSettingsRepository(UserSettingsService subscriptionService)
        {
            _subscriptionService = subscriptionService;
        }

        public async Task<UserSettings> GetUserSettings()
        {
            return await _subscriptionService.GetUserSettings();
        }

        public async Task<bool> UpdateUserSettings(UserSettings settings)
        {
            return await _subscriptionService.UpdateUserSettings(settings);
        }
    }
}
