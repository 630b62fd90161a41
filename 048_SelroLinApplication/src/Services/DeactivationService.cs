/*
 * Deactivates the installed product or its plugins by writing an XML command file and handing it
 * to CommandExecutor, or deactivates on the server through IDeactivationRepository. Each local
 * path builds a "comandos" root via CreateCommandAsync holding one "executarArquivo" command. Its
 * parameters name the product executable and the argument string, and the file is saved to a fixed
 * temp location and run. The executable path comes from InstalledProductPath and ExePath in
 * UpdateConfig, so both have to be set first.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Helpers;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.Commom.Entities;
using Symeza.Security.Cryptography;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace SelroLin.Application.Services
{
    public class DeactivationService : IDeactivationService
    {
        private readonly UpdateConfig _updateConfig;
        private readonly IDeactivationRepository _deactivationRepository;

        private const string PUCOMANDOS = "pu_dst.comandos";
        private const string COMANDODESATIVAR = "-desativar";
        private const string PLUGINVALIDOS = "-pluginsValidos";
        private const string COMANDOS = "comandos";
        private const string COMANDO = "comando";
        private const string PARAMETROS = "parametros";
        private const string PARAMETRO = "parametro";
        private const string ID = "id";
        private const string VALOR = "valor";
        private const string ARQUIVO = "arquivo";
        private const string EXECUTARARQUIVO = "executarArquivo";

        public DeactivationService(UpdateConfig updateConfig, IDeactivationRepository deactivationRepository)
        {
            _updateConfig = updateConfig;
            _deactivationRepository = deactivationRepository;
        }

        public async Task DeactivateZentatoAsync()
        {
            // The parameterless form waits for the launched process to exit and asks for it to
            // close afterwards; plugin deactivation does neither.
            await DeactivateZentatoAync(true, true);
        }

        public async Task DeactivateZentatoAync(bool waitForExit, bool closeAfter)
        {
            XElement root = await CreateCommandToDeactiveZentatoAsync();

            await ExecuteDeactivationAsync(root, waitForExit, closeAfter);
        }

        public async Task DeactivatePluginsAsync(List<string> productKeys = null)
        {
            XElement root;

            // A null list produces the bare "-pluginsValidos" argument with no keys. A list
            // produces "-pluginsValidos;" followed by semicolon-separated keys.
            if (productKeys == null)
            {
                root = await CreateCommandToDeactivateAllPluginsAsync();
            }
            else
            {
                root = await CreateCommandToDeactivatePluginsAsync(productKeys);
            }

            await ExecuteDeactivationAsync(root, false, false);
        }

        public async Task DeactivateZentatoOnServerAsync(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                throw new ArgumentNullException("SerialNumber", "The serial number cannot be null to deactivate Zentato on the server");
            }

            string firstPartDac = Dac.GetDac(serialNumber);
            // Date sets the time to midnight, so Hour adds 0 and the second part depends only on
            // the current UTC day. The code sent is the serial's Dac output followed by the Dac
            // output of that day's tick count.
            string secondPartDac = Dac.GetDac((DateTime.UtcNow.Date.Ticks + DateTime.UtcNow.Date.Hour).ToString());
            string dac = firstPartDac + secondPartDac;

            await _deactivationRepository.PostDeactivateZentatoAsync(serialNumber, dac);
        }

        private async Task ExecuteDeactivationAsync(XElement root, bool waitForExit, bool closeAfter)
        {
            string pathDest = Path.Combine(Path.GetTempPath(), PUCOMANDOS);
            // The same temp file name is reused on every call, so each save overwrites the
            // previous command file.
            root.Save(pathDest);

            // The path is wrapped in quotes so a temp folder containing spaces still reaches the
            // executor as one argument.
            await CommandExecutor.ExecuteAsync(string.Format("\"{0}\"", pathDest), waitForExit, closeAfter);
        }

        private async Task<XElement> CreateCommandToDeactiveZentatoAsync()
        {
            return await CreateCommandAsync(COMANDODESATIVAR);
        }

        private async Task<XElement> CreateCommandToDeactivatePluginsAsync(List<string> productKeys)
        {
            // Aggregate throws InvalidOperationException on an empty list, so an empty list fails
            // here instead of behaving like null.
            var valueParameter = string.Format("-pluginsValidos;{0}", productKeys.Aggregate((i, j) => string.Format("{0};{1}", PluginKeyFix.ToKey(i), PluginKeyFix.ToKey(j))));

            return await CreateCommandAsync(valueParameter);
        }

        private async Task<XElement> CreateCommandToDeactivateAllPluginsAsync()
        {
            var valueParameter = PLUGINVALIDOS;

            return await CreateCommandAsync(valueParameter);
        }

        private async Task<XElement> CreateCommandAsync(string valueParameter)
        {
            var root = new XElement(COMANDOS);

            var commandElement = new XElement(COMANDO, "");

            commandElement.Add(new XAttribute(ID, EXECUTARARQUIVO));

            var parameterElement = new XElement(PARAMETRO, "");

            parameterElement.Add(new XAttribute(ID, ARQUIVO));
            // The file parameter holds the absolute executable path: the install directory
            // combined with the relative ExePath held in UpdateConfig.
            parameterElement.Add(new XAttribute(VALOR, Path.Combine(_updateConfig.InstalledProductPath.FullName, _updateConfig.ExePath)));

            commandElement.Add(parameterElement);

            parameterElement = new XElement(PARAMETRO, "");

            parameterElement.Add(new XAttribute(ID, PARAMETROS));
            parameterElement.Add(new XAttribute(VALOR, valueParameter));

            commandElement.Add(parameterElement);

            root.Add(commandElement);

            // No asynchronous work happens; the built element is returned as an already-completed
            // task.
            return await Task.FromResult(root);
        }
    }
}
