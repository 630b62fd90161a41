using SelroLin.Application.Abstractions.Services;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.HardwareInformation.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading.Tasks;

namespace SelroLin.Application.Services;

/// <summary>
/// Serviço responsável por coletar e enviar informações detalhadas de hardware.
/// </summary>
public class HardwareInformationService : IHardwareInformationService
{
    private readonly UpdateConfig _updateConfig;
    private readonly IHardwareInformationRepository _hardwareInformationRepository;

    public const string WINBIOS = "Win32_BIOS";
    public const string PROCESSOR = "Win32_Processor";
    public const string BASEBOARD = "Win32_BaseBoard";
    public const string DISKDRIVE = "Win32_DiskDrive";
    public const string COMPUTERSYSTEM = "Win32_ComputerSystem";
    public const string OPERATINGSYSTEM = "Win32_OperatingSystem";
    public const string VIDEOCONTROLLER = "Win32_VideoController";
    public const string PHYSICALMEMORY = "Win32_PhysicalMemory";

    /// <summary>
    /// Construtor com parâmetros.
    /// </summary>
    public HardwareInformationService(UpdateConfig updateConfig, IHardwareInformationRepository hardwareInformationRepository)
    {
        _updateConfig = updateConfig;
        _hardwareInformationRepository = hardwareInformationRepository;
    }

    /// <summary>
    /// Coleta informações estendidas de hardware e as envia para o repositório.
    /// </summary>
    /// <remarks>
    /// Caso ocorra alguma exceção, registra um log de erro mas não relança a exceção.
    /// A coleta e envio de informações de hardware não deve interromper o fluxo principal.
    /// </remarks>
    public async Task SendExtendedHardwareInformationAsync()
    {
        try
        {
            // The collectors run one after another; an error in any of them skips the whole send.
            var hardwareInfo = new SaveHardwareInformationRequest(
                GetComputerInfo(),
                GetBiosInfo(),
                GetMotherBoardInfo(),
                GetOperatingSystemInfo(),
                GetProcessors(),
                GetGraphicsCards(),
                GetMemoryModules(),
                GetStorageDevices(),
                GetZentatoLicense()
            );

            await _hardwareInformationRepository.PostExtendedHardwareInformationAsync(hardwareInfo);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error sending extended hardware information"); // Log the exception but don't rethrow
        }
    }

    /// <summary>
    /// Coleta informações do computador, incluindo nome, número de série, fabricante e modelo.
    /// </summary>
    /// <returns>Objeto <see cref="ComputerInfo"/>.</returns>
    private ComputerInfo GetComputerInfo()
    {
        var name = Environment.MachineName;
        string model = null;
        string manufacturer = null;
        var serialNumber = _updateConfig.SerialNumber;

        using (var searcher = new ManagementObjectSearcher("SELECT Manufacturer, Model FROM Win32_ComputerSystem"))
        {
            // When WMI returns several instances, the values of the last instance win.
            foreach (ManagementObject obj in searcher.Get())
            {
                manufacturer = obj.Properties["Manufacturer"].Value?.ToString();
                model = obj.Properties["Model"].Value?.ToString();
            }
        }

        return new ComputerInfo(name, serialNumber, manufacturer, model);
    }

    /// <summary>
    /// Coleta informações do BIOS, incluindo fabricante, versão, data de lançamento e número de série.
    /// </summary>
    /// <returns>Objeto <see cref="BiosInfo"/>.</returns>
    private BiosInfo GetBiosInfo()
    {
        string manufacturer = null;
        string version = null;
        DateTime? releaseDate = null;
        string serialNumber = null;

        using (var searcher = new ManagementObjectSearcher("SELECT Manufacturer, SMBIOSBIOSVersion, ReleaseDate, SerialNumber FROM Win32_BIOS"))
        {
            foreach (ManagementObject obj in searcher.Get())
            {
                manufacturer = obj.Properties["Manufacturer"].Value?.ToString();
                version = obj.Properties["SMBIOSBIOSVersion"].Value?.ToString();
                serialNumber = obj.Properties["SerialNumber"].Value?.ToString();

                // Convert WMI datetime to DateTime with null check
                var releaseDateString = obj.Properties["ReleaseDate"].Value?.ToString();
                if (!string.IsNullOrEmpty(releaseDateString))
                {
                    // Malformed WMI date strings become null instead of failing the whole
                    // collection.
                    try
                    {
                        releaseDate = ManagementDateTimeConverter.ToDateTime(releaseDateString);
                    }
                    catch
                    {
                        releaseDate = null;
                    }
                }
            }
        }

        return new BiosInfo(manufacturer, version, releaseDate, serialNumber);
    }

    /// <summary>
    /// Coleta informações da placa-mãe, incluindo fabricante, produto, versão e número de série.
    /// </summary>
    /// <returns>Objeto <see cref="MotherBoardInfo"/>.</returns>
    private MotherBoardInfo GetMotherBoardInfo()
    {
        string manufacturer = null;
        string product = null;
        string serialNumber = null;

        using (var searcher = new ManagementObjectSearcher("SELECT Manufacturer, Product, SerialNumber FROM Win32_BaseBoard"))
        {
            foreach (ManagementObject obj in searcher.Get())
            {
                manufacturer = obj.Properties["Manufacturer"].Value?.ToString();
                product = obj.Properties["Product"].Value?.ToString();
                serialNumber = obj.Properties["SerialNumber"].Value?.ToString();
            }
        }

        // The version is always sent as null because the query does not select it.
        return new MotherBoardInfo(manufacturer, product, null, serialNumber);
    }

    /// <summary>
    /// Coleta informações do sistema operacional, incluindo nome, versão, número de build, 
    /// arquitetura e data de instalação.
    /// </summary>
    /// <returns>Objeto <see cref="OperatingSystemInfo"/>.</returns>
    private OperatingSystemInfo GetOperatingSystemInfo()
    {
        string name = null;
        string version = null;
        string buildNumber = null;
        string architecture = null;
        DateTime? installDate = null;

        using (var searcher = new ManagementObjectSearcher(
            "SELECT Caption, Version, BuildNumber, OSArchitecture, InstallDate " +
            "FROM Win32_OperatingSystem"))
        {
            foreach (ManagementObject obj in searcher.Get())
            {
                name = obj.Properties["Caption"].Value?.ToString();
                version = obj.Properties["Version"].Value?.ToString();
                buildNumber = obj.Properties["BuildNumber"].Value?.ToString();
                architecture = obj.Properties["OSArchitecture"].Value?.ToString();

                // Convert WMI datetime to DateTime with null check
                var installDateString = obj.Properties["InstallDate"].Value?.ToString();
                if (!string.IsNullOrEmpty(installDateString))
                {
                    try
                    {
                        installDate = ManagementDateTimeConverter.ToDateTime(installDateString);
                    }
                    catch
                    {
                        installDate = null;
                    }
                }
            }
        }

        return new OperatingSystemInfo(name, version, buildNumber, architecture, installDate);
    }

    /// <summary>
    /// Coleta informações dos processadores, incluindo nome, fabricante, número de cores, velocidade e arquitetura.
    /// </summary>
    /// <returns>Lista de objetos <see cref="ProcessorInfo"/>.</returns>
    private List<ProcessorInfo> GetProcessors()
    {
        var processors = new List<ProcessorInfo>();

        using (var searcher = new ManagementObjectSearcher(
            "SELECT Name, Manufacturer, NumberOfCores, NumberOfLogicalProcessors, " +
            "CurrentClockSpeed, MaxClockSpeed, Architecture, SocketDesignation FROM Win32_Processor"))
        {
            foreach (ManagementObject obj in searcher.Get())
            {
                var name = obj.Properties["Name"].Value?.ToString();
                var manufacturer = obj.Properties["Manufacturer"].Value?.ToString();
                // Missing numeric values are reported as 0 instead of raising an error.
                var coreCount = Convert.ToInt32(obj.Properties["NumberOfCores"].Value ?? 0);
                var threadCount = Convert.ToInt32(obj.Properties["NumberOfLogicalProcessors"].Value ?? 0);
                var clockSpeed = Convert.ToInt32(obj.Properties["CurrentClockSpeed"].Value ?? 0);
                var maxClockSpeed = Convert.ToInt32(obj.Properties["MaxClockSpeed"].Value ?? 0);

                // Convert architecture code to descriptive string with null check
                var architectureValue = obj.Properties["Architecture"].Value;
                // A null architecture gives "Unknown", as does any code the mapping does not know.
                var architecture = architectureValue != null ? MapProcessorArchitecture(Convert.ToUInt16(architectureValue)) : "Unknown";

                var socketDesignation = obj.Properties["SocketDesignation"].Value?.ToString();

                processors.Add(new ProcessorInfo(
                    name,
                    manufacturer,
                    coreCount,
                    threadCount,
                    clockSpeed,
                    maxClockSpeed,
                    architecture,
                    socketDesignation
                ));
            }
        }

        return processors;
    }

    /// <summary>
    /// Coleta informações das placas gráficas, incluindo nome, fabricante, memória e versão do driver.
    /// </summary>
    /// <returns>Lista de objetos <see cref="GraphicsCard"/>.</returns>
    private List<GraphicsCard> GetGraphicsCards()
    {
        var graphicsCards = new List<GraphicsCard>();

        using (var searcher = new ManagementObjectSearcher(
            "SELECT Name, AdapterCompatibility, AdapterRAM, DriverVersion FROM Win32_VideoController"))
        {
            foreach (ManagementObject obj in searcher.Get())
            {
                var name = obj.Properties["Name"].Value?.ToString();
                var manufacturer = obj.Properties["AdapterCompatibility"].Value?.ToString();
                var driverVersion = obj.Properties["DriverVersion"].Value?.ToString();

                // Convert memory to GB
                double memoryGB = 0;
                // The byte value is divided by 1024^3 and rounded to two places, so 4294967296
                // gives 4.0.
                var ramValue = obj.Properties["AdapterRAM"].Value;
                if (ramValue != null)
                {
                    // AdapterRAM is usually reported in bytes
                    memoryGB = Math.Round(Convert.ToDouble(ramValue) / (1024.0 * 1024 * 1024), 2);
                }

                graphicsCards.Add(new GraphicsCard(
                    name,
                    manufacturer,
                    memoryGB,
                    driverVersion
                ));
            }
        }

        return graphicsCards;
    }

    /// <summary>
    /// Coleta informações dos módulos de memória RAM, incluindo localização, fabricante, taxa de transferência e número de série.
    /// </summary>
    /// <returns>Lista de objetos <see cref="MemoryModule"/>.</returns>
    private List<MemoryModule> GetMemoryModules()
    {
        var memoryModules = new List<MemoryModule>();

        using (var searcher = new ManagementObjectSearcher(
            "SELECT DeviceLocator, Manufacturer, Capacity, SMBIOSMemoryType, Speed, SerialNumber " +
            "FROM Win32_PhysicalMemory"))
        {
            foreach (ManagementObject obj in searcher.Get())
            {
                var location = obj.Properties["DeviceLocator"].Value?.ToString();
                var manufacturer = obj.Properties["Manufacturer"].Value?.ToString();
                var serialNumber = obj.Properties["SerialNumber"].Value?.ToString();
                var speedMHz = Convert.ToInt32(obj.Properties["Speed"].Value ?? 0);

                // Convert memory to GB
                double memoryGB = 0;
                var capacityValue = obj.Properties["Capacity"].Value;
                if (capacityValue != null)
                {
                    // Capacity is in bytes, convert to GB
                    memoryGB = Math.Round(Convert.ToDouble(capacityValue) / (1024.0 * 1024 * 1024), 2);
                }

                // Convert SMBIOS memory type code with null check
                var memoryTypeValue = obj.Properties["SMBIOSMemoryType"].Value;
                // SMBIOS codes outside the mapped DDR types, including 0, are reported as
                // "Unknown".
                var memoryType = memoryTypeValue != null ? MapMemoryType(Convert.ToInt32(memoryTypeValue)) : "Unknown";

                memoryModules.Add(new MemoryModule(
                    location,
                    manufacturer,
                    memoryGB,
                    memoryType,
                    speedMHz,
                    serialNumber
                ));
            }
        }

        return memoryModules;
    }

    /// <summary>
    /// Coleta informações dos dispositivos de armazenamento.
    /// </summary>
    /// <returns>Lista de objetos <see cref="StorageDevice"/>.</returns>
    private List<StorageDevice> GetStorageDevices()
    {
        var storageDevices = new List<StorageDevice>();

        using (var searcher = new ManagementObjectSearcher(
            "SELECT MediaType, Manufacturer, Model, Size, SerialNumber FROM Win32_DiskDrive"))
        {
            foreach (ManagementObject obj in searcher.Get())
            {
                var mediaType = obj.Properties["MediaType"].Value?.ToString();
                var manufacturer = obj.Properties["Manufacturer"].Value?.ToString();
                var model = obj.Properties["Model"].Value?.ToString();
                var serialNumber = obj.Properties["SerialNumber"].Value?.ToString();

                // Convert size to GB
                double capacityGB = 0;
                var sizeValue = obj.Properties["Size"].Value;
                if (sizeValue != null)
                {
                    // Size is usually reported in bytes
                    capacityGB = Math.Round(Convert.ToDouble(sizeValue) / (1024.0 * 1024 * 1024), 2);
                }

                storageDevices.Add(new StorageDevice(
                    mediaType,
                    manufacturer,
                    model,
                    capacityGB,
                    serialNumber
                ));
            }
        }

        return storageDevices;
    }

    /// <summary>
    /// Coleta informações da licença do Zentato.
    /// </summary>
    /// <returns>Objeto <see cref="ZentatoLicense"/>.</returns>
    private ZentatoLicense GetZentatoLicense()
    {
        // The third license field is always sent as null.
        return new ZentatoLicense(
            _updateConfig.SerialNumber,
            _updateConfig.ProductKey,
            null
        );
    }

    /// <summary>
    /// Mapeia o código de arquitetura do processador para uma string descritiva.
    /// </summary>
    /// <param name="architecture">Código da arquitetura.</param>
    /// <returns>String descrevendo a arquitetura.</returns>
    private string MapProcessorArchitecture(ushort architecture)
    {
        // Only the listed codes have names; all others give "Unknown".
        return architecture switch
        {
            0 => "x86",
            1 => "MIPS",
            2 => "Alpha",
            3 => "PowerPC",
            5 => "ARM",
            6 => "ia64",
            9 => "x64",
            12 => "ARM64",
            _ => "Unknown"
        };
    }

    /// <summary>
    /// Mapeia o código de tipo de memória SMBIOS para uma string descritiva.
    /// </summary>
    /// <param name="smbiosMemoryType">Código do tipo de memória.</param>
    /// <returns>String descrevendo o tipo de memória.</returns>
    private string MapMemoryType(int smbiosMemoryType)
    {
        return smbiosMemoryType switch
        {
            20 => "DDR",
            21 => "DDR2",
            22 => "DDR2 FB-DIMM",
            24 => "DDR3",
            26 => "DDR4",
            34 => "DDR5",
            _ => "Unknown"
        };
    }
}
