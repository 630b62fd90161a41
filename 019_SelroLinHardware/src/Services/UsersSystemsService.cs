/*
 * Completes a UserSystem with hardware details read through WmiService and then posts it through
 * UsersSystemsRepository. The hardware is attached before the post so the request body carries it.
 */
using SelroLin.Hardware.Models;
using SelroLin.Hardware.Repositories;
using System;
using System.Threading.Tasks;

namespace SelroLin.Hardware.Services
{
    public sealed class UsersSystemsService
    {
        private readonly WmiService _wmiService;
        private readonly UsersSystemsRepository _usersSystemsRepository;

        public UsersSystemsService(WmiService wmiService, UsersSystemsRepository usersSystemsRepository)
        {
            _wmiService = wmiService;
            _usersSystemsRepository = usersSystemsRepository;
        }

        public async Task SendAsync(UserSystem userSystem)
        {
            if (userSystem == null)
                throw new ArgumentNullException(nameof(userSystem));

            // The WMI queries run synchronously on the calling thread before anything is awaited,
            // and any earlier Hardware is replaced.
            userSystem.SetHardware(GetHardware());

            await _usersSystemsRepository.PostAsync(userSystem);
        }

        /// <summary>
        /// Qualified as Models.Hardware because inside this namespace plain Hardware resolves to
        /// the SelroLin.Hardware namespace.
        /// </summary>
        private Models.Hardware GetHardware()
        {
            return new Models.Hardware(
                _wmiService.GetProcessor(),
                _wmiService.GetMotherBoard(),
                _wmiService.GetBIOS(),
                _wmiService.GetHardDrives()
            );
        }
    }
}
