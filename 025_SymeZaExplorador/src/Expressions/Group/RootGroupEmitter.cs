/*
 * Supplies the text for the $ROOTGROUP$ token in the same way as $GROUP$. The resolver matches the
 * token regardless of case and returns one shared expression. That expression takes the current
 * entity's key from the context and asks the controller's indexer for the root group name. With no
 * key in the context it returns an empty string.
 */
using System;

using Prilavel.RubyMath.Expressions;
using Prilavel.RubyMath;
using Prilavel.RubyMath.Emitters;


namespace SymeZa.Explorador.Expressions.Group
{
    public class RootGroupExpression : Expression<string>
    {
        public override string GetResult(IContext context)
        {
            IComChave chavedaEntidade = (IComChave)((IServiceProvider)context).GetService(typeof(IComChave));
            if (chavedaEntidade != null)
            {
                return ExploradorCtrl.GetExploradorCtrl().Indexador.ObterNomeGrupoRaiz(chavedaEntidade.Chave);
            }
            return string.Empty;
        }
    
    }
    public class RootGroupResolver : IHelperResolver
    {
        static RootGroupExpression _expression = new RootGroupExpression();

        public IExpression Resolve(String helper)
        {
            if (!IsMatch(helper))
            {
                return null;
            }
            return _expression;
        }

        private bool IsMatch(string token)
        {
            return token.Equals("$ROOTGROUP$", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Always null, since this resolver only answers the bare token.
        /// </summary>
        public IExpression Resolve(string prefix, string sufix, IExpression<string> helper)
        {
            return null;
        }
    }
}
