using System;
using System.Collections.Generic;
using System.Text;

namespace SymeZa.Utilitarios
{
    /// <summary>
    /// Serviço utilizado para capturar os erros ocorridos em um dado parte do aplicativo.
    /// Após iniciar a capturar, você deverá finalizar a mesma no try finally da função.
    /// Ao finalizar você ganhará uma lista de erros ocorridos.
    /// 
    /// Exemplo:
    /// 
    /// ServicoCapturarErros servico = ServicoCapturarErros.GetServico();
    /// DialogoErroCollection errosCapturados = null;
    /// try
    /// {
    ///     servico.IniciarCaptura();
    ///     
    ///     /// [COLOQUE SUAS AÇÕES AQUI]...
    /// }
    /// finally
    /// {
    ///     errosCapturados = servico.FinalizarCaptura();
    /// }
    /// </summary>
    public class ServicoCapturarErros
    {
        /// <summary>
        /// Registra a lista de erros que ocorreram entre as chamadas 
        /// IniciarCaptura e FinalizarCaptura.
        /// </summary>
        private DialogoErroCollection m_erros;

        /// <summary>
        /// Serviço criado para capturar os erros.
        /// </summary>
        private static ServicoCapturarErros m_servico = null;

        /// <summary>
        /// Construtor do serviço.
        /// </summary>
        private ServicoCapturarErros()
        {
        }

        /// <summary>
        /// Retorna o serviço assossicado a captura de erros.
        /// </summary>
        public static ServicoCapturarErros GetServico()
        {
            // The single instance is created on first use with no locking, and every caller shares
            // the same capture state, so only one capture can be open at a time.
            if (m_servico == null)
            {
                m_servico = new ServicoCapturarErros();
            }

            return m_servico;
        }

        /// <summary>
        /// Inicia a captura dos erros.
        /// </summary>
        public void IniciarCaptura()
        {
            // Each start replaces the list with a new, empty one, so a second start before
            // FinalizarCaptura drops the errors collected up to then.
            m_erros = new DialogoErroCollection();
        }

        /// <summary>
        /// Finaliza a captura dos erros.
        /// </summary>
        public DialogoErroCollection FinalizarCaptura()
        {
            // The finally clause clears the field after its value has been read for the return, so
            // the caller still gets the collected list while later notifications are dropped until
            // IniciarCaptura is called again.
            try
            {
                return m_erros;
            }
            finally
            {
                m_erros = null;
            }
        }

        /// <summary>
        /// Notifica um objeto de erro para o serviço para que ele seja 
        /// capturado.
        /// </summary>
        internal void NotificarErro(DialogoErro erro)
        {
            // Errors notified while no capture is open are discarded rather than stored.
            if (m_erros != null)
            {
                m_erros.Add(erro);
            }
        }
    }

    /// <summary>
    /// Representa uma informação de erro.
    /// </summary>
    public class InformacaoErro
    {
        /// <summary>
        /// Registra a excessão que ocorreu nessa coleção de dados.
        /// </summary>
        private Exception m_excessao;

        /// <summary>
        /// Registra outras excessões que podem ter ocorrido nessa coleção de
        /// dados.
        /// </summary>
        private Exception[] m_excessoes;

        /// <summary>
        /// Registra descrição da ação que se iniciou no momento do erro.
        /// </summary>
        private string m_acao;

        /// <summary>
        /// Registra a descrição da etapa que estava sendo executada no momento
        /// do erro.
        /// </summary>
        private string m_etapa;

        /// <summary>
        /// Registra as informações adcionais que podem ter vindo do programa.
        /// </summary>
        private string m_informacoesAdicionais;

        #region Propriedades

        /// <summary>
        /// Excessao ocorrida no código.
        /// </summary>
        public Exception Exception
        {
            get { return m_excessao; }
        }

        /// <summary>
        /// Primeira Excessao ocorrida no código, caso tenha ocorrido.
        /// </summary>
        public string Excessao
        {
            get { return ObterExcessao(); }
        }

        /// <summary>
        /// Excessões ocorrida no código, caso tenham ocorrido.
        /// </summary>
        public string Excessoes
        {
            get { return ObterExcessoes(); }
        }

        /// <summary>
        /// Descrição da ação executada pelo programa no momento do erro.
        /// </summary>
        public string Acao
        {
            get
            {
                // A null action is returned as an empty string so display code never gets null.
                if (m_acao == null)
                {
                    return "";
                }
                else
                {
                    return m_acao;
                }
            }
        }

        /// <summary>
        /// Descrição da etapa interna executada no programa. A etapa é essencioal
        /// para indentificar alguns processos que eventualmente são chamados durante 
        /// a ação.
        /// </summary>
        public string Etapa
        {
            get
            {
                if (m_etapa == null)
                {
                    return "";
                }
                else
                {
                    return m_etapa;
                }
            }
        }

        /// <summary>
        /// Informações adicionais que podem ter sido enviadas pelo programa para
        /// ajudar a indetificar qual o erro.
        /// </summary>
        public string InformacoesAdicionais
        {
            get { return ObterInformacoesAdicionais(); }
        }

        /// <summary>
        /// Assemblies (arquivos dll's) carregados em memória no momento em que
        /// ocorreu o erro.
        /// </summary>
        public string AssembliesCarregados
        {
            get { return ObterAssembliesCarregados(); }
        }

        /// <summary>
        /// Relatório de como estava o etack de processamento no momento do erro.
        /// </summary>
        public string StackTrace
        {
            get
            {
                return ObterStackTrace();
            }
        }
        #endregion

        /// <summary>
        /// Construtor da informação de erro.
        /// </summary>
        public InformacaoErro()
        {
        }

        /// <summary>
        /// Construtor da informação de erro.
        /// </summary>
        public InformacaoErro(
            string acao,
            string etapa,
            string informacoesAdicionais,
            Exception excessao,
            Exception[] excessoes)
        {
            m_acao = acao;
            m_etapa = etapa;
            m_informacoesAdicionais = informacoesAdicionais;
            m_excessao = excessao;
            m_excessoes = excessoes;
        }

        /// <summary>
        /// Retorna uma lista de todos os Assemblies carregados em memória
        /// no momento do erro.
        /// </summary>
        private string ObterAssembliesCarregados()
        {
            // Taken when the property is read, so assemblies loaded after the error are listed as
            // well.
            System.Reflection.Assembly[] assemblies =
                AppDomain.CurrentDomain.GetAssemblies();
            string retorno = "";

            for (int i = 0; i < assemblies.Length; i++)
            {
                // Dynamic assemblies built with AssemblyBuilder are handled separately and listed
                // by their ToString(), without a trailing line break, so the next entry follows on
                // the same line.
                if (!(assemblies[i] is System.Reflection.Emit.AssemblyBuilder))
                {
                    if (assemblies[i].CodeBase.StartsWith("file:///"))
                    {
                        retorno += assemblies[i].CodeBase.Substring(8) + "\n";
                    }
                    else
                    {
                        retorno += assemblies[i].CodeBase + "\n";
                    }
                }
                else
                {
                    retorno += 
                        (assemblies[i] as System.Reflection.Emit.AssemblyBuilder)
                        .ToString();
                }
            }

            return retorno;
        }

        /// <summary>
        /// Obtém o StackTrace do sistema no momento do erro.
        /// </summary>
        private string ObterStackTrace()
        {
            // Taken when the property is read, not when the error is recorded, so it shows the
            // stack of the code reading the report.
            return Environment.StackTrace;
        }

        /// <summary>
        /// Obtém a lista de excessões que ocorreram no momento do erro.
        /// </summary>
        private string ObterExcessoes()
        {
            // A null array gives a fixed message, while an empty array gives an empty string.
            if (m_excessoes == null)
            {
                return "Sem outras excessões associadas";
            }

            System.Text.StringBuilder retorno = new StringBuilder();

            for (int i = 0; i < m_excessoes.Length; i++)
            {
                retorno.Append(ObterExcessao(m_excessoes[i]) + ", ");
            }

            // Removes the trailing ", " left by the last item; an empty array leaves the builder
            // empty, so the result is "".
            if (retorno.Length >= 2)
            {
                retorno.Remove(retorno.Length - 2, 2);
            }
            return retorno.ToString();
        }

        /// <summary>
        /// Obtém a primeira excessão que ocorreu no programa no momento do
        /// erro.
        /// </summary>
        private string ObterExcessao()
        {
            return ObterExcessao(m_excessao);
        }

        /// <summary>
        /// Obtém a excessão através de uma excessão, vasculhando-a ao máximo.
        /// </summary>
        private string ObterExcessao(Exception e)
        {
            // A null exception gives a fixed message instead of failing, which also covers null
            // entries inside the arrays.
            if (e == null)
            {
                return "Sem excessão associada";
            }

            string retorno = e.ToString();

            if (e is System.Reflection.ReflectionTypeLoadException)
            {
                retorno += "\n\n=====> LOADEREXCEPTIONS <=====\n";
                System.Reflection.ReflectionTypeLoadException re =
                    e as System.Reflection.ReflectionTypeLoadException;

                // Each loader exception is numbered by its position and formatted recursively, so
                // nested type-load failures are expanded too.
                for (int i=0; i<re.LoaderExceptions.Length; i++)
                {
                    retorno += "index = " + i.ToString() + "\n"; 
                    retorno += "------------------------------\n";
                    retorno += ObterExcessao(re.LoaderExceptions[i]);
                    retorno += "\n------------------------------\n";
                }

                retorno += "\n\n==============================\n";
            }

            // Only the first inner exception is added, using its own ToString(), which is not
            // searched for loader exceptions.
            if (e.InnerException != null)
            {
                retorno +=
                    "\n\nExcessão Associada\n\n" +
                    e.InnerException.ToString();
            }

            return retorno;
        }

        /// <summary>
        /// Obtém as informações adicionais que o programa pode ter enviado ao 
        /// ocorrer o erro.
        /// </summary>
        private string ObterInformacoesAdicionais()
        {
            // A null value gives a fixed message instead of null.
            if (m_informacoesAdicionais == null)
            {
                return "Sem informações associadas";
            }

            return m_informacoesAdicionais;
        }
    }
}
