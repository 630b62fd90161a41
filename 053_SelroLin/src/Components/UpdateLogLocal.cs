/*
 * Keeps an in-memory list of update operations and mirrors it to an XML log file after every
 * registration. A single instance is created when the type is first used, and its constructor
 * fixes the file name for the process. As a result, every Register call appends to the same list
 * and overwrites the same file with the full history. Each overload builds an OperationLog, taking
 * the code text from a resource lookup by enum name. Where no informations text is given, it
 * defaults to the current time.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using Symeza.DataAccess.Infrastructure;
using SelroLin.Components.Enums;
using SelroLin.Resources;
using System.Resources;

namespace SelroLin.Components
{
    /// <summary>
    /// One logged step; the names in the attributes are the element and attribute names written to
    /// the log file.
    /// </summary>
    public class OperationLog
    {
        [XmlAttribute("codigo")]
        public String Code { get; set; }

        [XmlElement("mensagem")]
        public String Message { get; set; }

        [XmlAttribute("sucesso")]
        public Boolean Success { get; set; }

        [XmlElement("informacoes")]
        public String Informations { get; set; }
    }

    public class UpdateLogLocal
    {
        /// <summary>
        /// Created eagerly by the static initializer, so the timestamp in the file name is taken
        /// when the type is first touched, not at the first Register call.
        /// </summary>
        private static UpdateLogLocal _instance = new UpdateLogLocal();
                
        private String _filePath;

        private ResourceManager _resourceManger = new ResourceManager(typeof(UpdateResources));

        [XmlArrayItem("operacao", typeof(OperationLog))]
        [XmlArray("operacoes")]
        public List<OperationLog> Operations { get; set; }

        private UpdateLogLocal()
        {
            // The timestamp goes down to seconds, so runs started more than a second apart write
            // to different files in the temp folder.
            String fileName = String.Format("pu_{0}.log", DateTime.Now.ToString("yyMMdd_HHmmss"));
            _filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName);
            this.Operations = new List<OperationLog>();
        }

        public static UpdateLogLocal GetInstance()
        {
            return _instance;
        }

        public void Register(eUpdateActions code, String message, Boolean success, String informations)
        {
            // The code text is the resource string whose key is the enum member's name;
            // ResourceManager.GetString returns null when no such key exists.
            OperationLog operation = new OperationLog()
            {
                Code = _resourceManger.GetString(code.ToString()),
                Message = message,
                Success = success,
                Informations = informations
            };

            this.Operations.Add(operation);

            //Salvo a cada operação para guardar o log em caso de erro na execução da atualização
            try
            {
                // The whole list is rewritten on every call. Any save failure is swallowed so that
                // logging never interrupts the update itself.
                XmlObjectSerializer<UpdateLogLocal>.Save(this, _filePath, System.Text.Encoding.UTF8);
            }
            catch { }
        }

        public void Register(OperationLog operation)
        {
            this.Operations.Add(operation);

            //Salvo a cada operação para guardar o log em caso de erro na execução da atualização
            try
            {
                XmlObjectSerializer<UpdateLogLocal>.Save(this, _filePath, System.Text.Encoding.UTF8);
            }
            catch { }
        }

        /// <summary>
        /// Shortcut that records a successful operation stamped with the current long time string.
        /// </summary>
        public void Register(eUpdateActions code, String message)
        {
            Register(code, message, true, DateTime.Now.ToLongTimeString());
        }

        public void Register(String message)
        {
            Register(message, DateTime.Now.ToLongTimeString());
        }

        public void Register(String message, String informations)
        {
            // Operations logged without an explicit code are filed under the GeneralProcess
            // resource text.
            OperationLog operation = new OperationLog()
            {
                Code = _resourceManger.GetString(eUpdateActions.GeneralProcess.ToString()),
                Message = message,
                Success = true, //Não tenho como saber se deu certo
                Informations = informations
            };

            this.Operations.Add(operation);

            //Salvo a cada operação para guardar o log em caso de erro na execução da atualização
            try
            {
                XmlObjectSerializer<UpdateLogLocal>.Save(this, _filePath, System.Text.Encoding.UTF8);
            }
            catch { }
        }
    }
}
