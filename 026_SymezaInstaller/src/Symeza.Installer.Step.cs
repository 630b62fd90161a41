/*
 * Describes one installer step as an assembly file name and a class name, loaded from or saved to
 * a Step node. The IStep object is created by reflection on the first read of InterfaceStep and
 * reused after that. StepManager calls Finish on it when moving to another step.
 */
using System;
using System.Windows.Forms;
using Symeza.Installer.Xml;
using System.Reflection;
using System.IO;

namespace Symeza.Installer
{
    public class Step
    {
        private IStep m_interfaceStep;

        private string m_class;
        private string m_assembly;

        public Step(string assembly, string cls)
        {
            m_assembly = assembly;
            m_class = cls;
        }

        public Step(Nodo nodo)
        {
            LoadFromNodo(nodo);
        }

        private void LoadFromNodo(Nodo nodo)
        {
            if (nodo != null)
            {
                Atributo atributo = nodo.Atributos["CLASS"];

                if (atributo != null)
                {
                    this.m_class = atributo.Valor;
                }

                atributo = nodo.Atributos["ASSEMBLY"];

                if (atributo != null)
                {
                    m_assembly = atributo.Valor;
                }
            }
        }

        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("Step", "");
            nodo.Atributos.Add(new Atributo("Assembly", this.Assembly));
            nodo.Atributos.Add(new Atributo("Class", this.Class));
            return nodo;
        }

        #region Propriedades

        public IStep InterfaceStep
        {
            get
            {
                // Cached, so returning to a step through Next or Back reuses the same object and
                // whatever state it holds.
                if (m_interfaceStep == null)
                {
                    m_interfaceStep = CreateInstance();
                }

                return m_interfaceStep;
            }
        }

        #endregion

        /// <summary>
        /// Cria uma instancia do passo atraves do caminho da dll e da classe
        /// </summary>
        /// <returns></returns>
        public IStep CreateInstance()
        {
            // The assembly path is resolved against the application base directory, and each
            // direct call here builds a fresh instance instead of using the cached one.
            Assembly assembly = System.Reflection.Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this.Assembly));
            // True makes the type-name lookup ignore case. A missing type or one not implementing
            // IStep gives null, which the exception below reports with the full assembly path.
            IStep step = assembly.CreateInstance(this.Class, true) as IStep;

            if (step == null)
            {
                throw new NullReferenceException(this.Class + " not found in " + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this.Assembly)));
            }

            return step;
        }

        public string Class
        {
            get { return m_class; }
        }

        public string Assembly
        {
            get { return m_assembly; }
        }
    }
}
