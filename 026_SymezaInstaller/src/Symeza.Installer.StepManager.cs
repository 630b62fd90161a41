using System;
using Symeza.Installer.Xml;

namespace Symeza.Installer
{
    public class StepManager
    {
        private StepCollection m_steps;
        private Step m_currentStep;

        public StepManager()
        {
            m_currentStep = null;
            m_steps = new StepCollection();
        }

        /// <summary>
        /// Construtor que carrega StepManager apartir de um Nodo
        /// </summary>
        /// <param name="nodo"></param>
        public StepManager(Nodo nodo) : this()
        {
            LoadFromNodo(nodo);
        }

        /// <summary>
        /// Carrega dados apartir de um Nodo
        /// </summary>
        /// <param name="nodo"></param>
        private void LoadFromNodo(Nodo nodo)
        {
            if (nodo != null)
            {
                foreach (Nodo childNodo in nodo.Filhos)
                {
                    if (String.Compare(childNodo.Nome, "STEPS", true) == 0)
                    {
                        m_steps.LoadFromNodo(childNodo);
                    }
                }
            }
        }

        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("StepManager", "");

            nodo.Filhos.Add(this.Steps.SaveXml());

            return nodo;
        }

        /// <summary>
        /// Executa o proximo passo
        /// </summary>
        /// <returns>Retorna se é possivel executar o passo atual</returns>
        public bool Next()
        {
            // Starts at 0 so the first call, with no current step, selects the first step.
            int currentStep = 0;

            if (m_currentStep != null)
            {
                // The leaving step is finished before moving, even when it then turns out to be
                // the last and the call returns false.
                m_currentStep.InterfaceStep.Finish();

                currentStep = Steps.IndexOf(this.m_currentStep); //Pega a posição do passo atual

                if (currentStep == (Steps.Count - 1)) //Verifica se o passo atual é o ultimo da lista
                {
                    return false;
                }
                else
                {
                    currentStep++; //Acrescenta 1 caso o passo atual não seja o ultimo da lista
                }

            }

            // With an empty step list the first call throws here instead of returning false.
            m_currentStep = Steps[currentStep]; //Carrega o passo atual

            return true;
        }

        /// <summary>
        /// Executa o passo anterior
        /// </summary>
        /// <returns>Retorna se é possivel executar o passo</returns>
        public bool Back()
        {
            // With no current step, Back also selects the first step instead of returning false.
            int currentStep = 0;

            if (this.m_currentStep != null)
            {
                m_currentStep.InterfaceStep.Finish();

                currentStep = Steps.IndexOf(this.m_currentStep); //Pega a posição do passo atual

                // At the first step Finish has already run but the current step stays the same.
                if(currentStep == 0) //Verifica se o passo atual é o primeiro da lista
                {
                    return false;
                }
                else
                {
                    currentStep--; //Retira 1 caso o passo atual não seja o primeiro item da lista
                }

            }

            m_currentStep = Steps[currentStep]; //Carrega o passo atual

            return true;
        }

        public StepCollection Steps
        {
            get { return m_steps; }
        }

        public Step CurrentStep
        {
            get { return m_currentStep; }
        }
    }
}
