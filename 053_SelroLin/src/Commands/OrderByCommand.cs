/*
 * Sets a fixed sort order on a status view model; each instance is bound to one eOrderBy value at
 * construction and executing it assigns that value to OrderBy.
 */
using SelroLin.Model.Commom.Enums;
using SelroLin.ViewModels;

namespace SelroLin.Commands
{
    public class OrderByCommand : CommandBase
    {
        private readonly StatusViewModel _statusViewModel;
        private readonly eOrderBy _orderBy;

        public OrderByCommand(StatusViewModel statusViewModel, eOrderBy orderBy)
        {
            _statusViewModel = statusViewModel;
            _orderBy = orderBy;
        }

        public override void Execute(object parameter)
        {
            _statusViewModel.OrderBy = _orderBy;
        }
    }
}
