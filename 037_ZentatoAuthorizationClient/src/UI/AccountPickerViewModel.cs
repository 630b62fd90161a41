/*
 * Holds the accounts a user can choose from and the chosen account ID, raising PropertyChanged
 * when either changes. Assigning a non-empty list also selects its first account's ID.
 * Notification names are read from lambda expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;
using Zentato.Entities.Identity;

namespace Zentato.AuthorizationClient.UI
{
  public class AccountPickerViewModel : INotifyPropertyChanged
  {
    #region Constructor
    public AccountPickerViewModel(List<Account> availableAccounts)
    {
      this.AvailableAccounts = availableAccounts;
    }
    #endregion

    #region Properties

    private List<Account> _availableAccounts;
    public List<Account> AvailableAccounts
    {
      get
      {
        return this._availableAccounts;
      }
      set
      {
        if (this._availableAccounts != value)
        {
          this._availableAccounts = value;
          OnPropertyChanged(() => AvailableAccounts);
        }

        // This runs even when the same list is reassigned, so resetting it replaces any chosen ID
        // with the first account's. A null or empty list leaves AccountId unchanged.
        if (value != null && value.Count > 0)
          this.AccountId = this.AvailableAccounts.First().AccountID;
      }
    }

    private int _accountId;
    public int AccountId
    {
      get
      {
        return this._accountId;
      }
      set
      {
        if (this._accountId != value)
        {
          this._accountId = value;
          OnPropertyChanged(() => AccountId);
        }
      }
    }

    #endregion

    #region Notify property changed
    public event PropertyChangedEventHandler PropertyChanged;

    public static string GetPropertySymbol<TResult>(Expression<Func<TResult>> expr)
    {
      // The cast only succeeds for a plain member access such as () => AccountId; any other lambda
      // body throws InvalidCastException.
      return ((MemberExpression)expr.Body).Member.Name;
    }

    protected virtual void OnPropertyChanged<PropertyType>(Expression<Func<PropertyType>> propertyExpr)
    {
      string propertyName = GetPropertySymbol(propertyExpr);

      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}
