/*
 * Abstract base for popup view models: each subclass must supply a read-only title and icon, and
 * inherits BindableBase change notification.
 */
using System;
using System.Windows.Media;
using Prism.Mvvm;

namespace SolnoLor.Business.Common
{
    public abstract class ViewModelDialogPopupBase : BindableBase
    {
        #region properties

        // popup's title
        public abstract String Title
        {
            get;
        }

        // popup's icon
        public abstract ImageSource Icon
        {
            get;
        }

        #endregion
    }
}
