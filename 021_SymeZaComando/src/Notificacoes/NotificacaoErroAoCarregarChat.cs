using System;
using SymeZa.Notification;
using SymeZa.Unconformity;
using SymeZa.Globalizacao;

namespace SymeZa.Comando.Notificacoes
{
	/// <summary>
	/// Classe que é disparada caso tiver problema ao carregar o chat
	/// </summary>
	public class NotificacaoErroAoCarregarChat : AbstractUnconformity, IProgramUnconformity
	{
		#region private const string cCode = "PRO 0135"; - code da então criada mensagem para português --pt-BR para Show_Chat_Form
		/// <summary>
		/// Error code reported for this notice. It is paired with the Show_Chat_Form notification
		/// type below.
		/// </summary>
		private const string cCode = "PRO 0135";
		#endregion private const string cCode = "PRO 0135"; - code da então criada mensagem para português --pt-BR para Show_Chat_Form
		#region private const string cUnconformity = "${suggestion_unconformities:msg_load_chat_pro_unconformity}"; - chave de tradução da descrição
		/// <summary>
		/// Translation key. The text itself is resolved when the notice is built.
		/// </summary>
		private const string cUnconformity = "${suggestion_unconformities:msg_load_chat_pro_unconformity}";
		#endregion private const string cUnconformity = "${suggestion_unconformities:msg_load_chat_pro_unconformity}"; - chave de tradução da descrição
	
		#region public NotificacaoErroAoCarregarChat(object sender, Exception innerException) - Construtor da classe
		/// <summary>
		/// Construtor da classe que contem como parametro o sender e a innerException
		/// </summary>
		/// <param name="sender">Objeto que disparou a notificacao (na maioria das vezes é o próprio objeto)</param>
		/// <param name="innerException">Exception que ocasionou problema no carregamento do chat</param>
		public NotificacaoErroAoCarregarChat(object sender, Exception innerException)
		{
			// The inner exception is kept as given and may be null. Only the description is
			// translated.
			this.Sender = sender;
			this.InnerException = innerException;
			this.Severity = eSeverity.Error;
			this.UnconformityCode = NotificacaoErroAoCarregarChat.cCode;
			// Translated at construction, so the message uses the language active when the failure
			// happened, not when it is displayed.
			this.Description = Translator.Translate(NotificacaoErroAoCarregarChat.cUnconformity);
		}
		#endregion public NotificacaoErroAoCarregarChat(object sender, Exception innerException) - Construtor da classe
		#region public eProgramNotificationType NotificationType - Recebe o tipo da notificação programática
		/// <summary>
		/// Recebe o tipo da notificação programática
		/// </summary>
		public eProgramNotificationType NotificationType
		{
			// Fixed type, so every instance of this notice is routed as a chat-form notification.
			get { return eProgramNotificationType.Show_Chat_Form; }
		}
		#endregion public eProgramNotificationType NotificationType - Recebe o tipo da notificação programática
	}
}
