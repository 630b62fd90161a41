/*
 * Supplies the text for the $GROUP$ token. The resolver matches the token regardless of case and
 * returns one shared expression. When evaluated, that expression asks the context for the current
 * entity's key, looks the item up through the explorer controller, and returns its parent's name.
 * A missing key, item or parent yields an empty string.
 */
using System;

using Prilavel.RubyMath.Expressions;
using Prilavel.RubyMath;
using Prilavel.RubyMath.Emitters;

namespace SymeZa.Explorador.Expressions.Group
{
    public class GroupExpression : Expression<string>
    {
        public override string GetResult(IContext context)
        {
            IComChave chavedaEntidade = (IComChave)((IServiceProvider)context).GetService(typeof(IComChave));
            if (chavedaEntidade != null)
            {
                ItemExplorador entidadeObtida = ExploradorCtrl.GetExploradorCtrl().GetItem(chavedaEntidade.Chave);
                if (entidadeObtida != null && entidadeObtida.Pai != null)
                {
                    return entidadeObtida.Pai.Nome;
                }
            }
            return string.Empty;
        }
    }

    public class GroupResolver : IHelperResolver
    {
        static GroupExpression _expression = new GroupExpression();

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
            return token.Equals("$GROUP$", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The prefix and suffix form is not handled here and always returns null.
        /// </summary>
        public IExpression Resolve(string prefix, string sufix, IExpression<string> helper)
        {
            return null;
        }
    }
}
