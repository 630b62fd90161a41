/*
 * Lists the validation failures that publishing a version can produce, with a Portuguese
 * user-facing message attached to each member through a Description attribute. The members take
 * implicit values from DivergentCustomer = 0 to ParametersNotInformedCorrectly = 15, so inserting
 * or reordering members shifts every later number.
 */
using System.ComponentModel;

namespace Zentato.Publication.Enums
{
    /// <summary>
    /// Valida os erros que são criados na publicação de uma versão.
    /// </summary>
    public enum ValidationErrors
    {
        [Description("O componente que esta em processo de liberação é diferente do definido na solicitação.")]
        DivergentCustomer,
        [Description("O componente que esta em processo de liberação não existe na base da Zentato.")]
        InvalidComponent,
        [Description("O tipo de componente esta sendo alterando na base Zentato.")]
        InvalidComponentType,
        [Description("Endereço de cobrança não encontrado para conta.")]
        MissingAccountAddress,
        [Description("A conta não existe na Zentato.")]
        MissingAccount,
        [Description("A conta não possui um contrato ativo.")]
        MissingActiveContract,
        [Description("O componente não existe na base da Zentato.")]
        MissingComponent,
        [Description("O tipo de componente esta inválido.")]
        MissingComponentType,
        [Description("A licença especificada para o componente liberado não existe.")]
        MissingLicense,
        [Description("A relação licença/produto não existe.")]
        MissingLicenseProduct,
        [Description("Direito de uso do imitador não encontrado para distribuição.")]
        MissingProductUseRight,
        /// <summary>
        /// This member and MissingProgramPublicationId carry identical Description text, so a
        /// lookup by message cannot tell the two apart.
        /// </summary>
        [Description("A versão não esta publicada na prorelease.")]
        MissingProgramPublication,
        [Description("A versão não esta publicada na prorelease.")]
        MissingProgramPublicationId,
        [Description("A versão que será liberada não existe.")]
        MissingPublicationPackageItem,
        [Description("Usuário atual não é membro da equipe interna ProRelease.")]
        NotInternalUser,
        [Description("Os parametros informados não são validos.")]
        ParametersNotInformedCorrectly
    }
}
