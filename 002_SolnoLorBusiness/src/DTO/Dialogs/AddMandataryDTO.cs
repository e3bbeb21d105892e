/*
 * Backs the AddMandatary dialog: field captions, the holder's identity and counts as text, the
 * mandatary's ID, name and certificate, and a warning flag with its message. Only WarningFalg
 * notifies bindings.
 */
using Prism.Mvvm;
using System;

namespace SolnoLor.Business.DTO.Dialogs
{
    public class AddMandataryDTO:BindableBase
    {
        public string holder_name_title { get; set; }
        public string min_security_account_title { get; set; }
        public string holding_cnt_title { get; set; }
        public string attend_cnt_title { get; set; }
        public string holder_name { get; set; }
        public string certificate_id { get; set; }
        public string meeting_id { get; set; }

        public decimal a_b_distinguish { get; set; }

        public string mandatary_id { get; set; }
        public string min_security_account { get; set; }
        public string attend_cnt { get; set; }
        public string holding_cnt { get; set; }
        public string mandatary_name { get; set; }
        public string mandatary_certificate { get; set; }
        private bool warningFalg = default(Boolean);

        public bool WarningFalg
        {
            get { return warningFalg; }
            set
            {
                // SetProperty stores the value and notifies under WarningFalg when it changes; the
                // extra call then raises a second notification named after the backing field.
                SetProperty(ref warningFalg, value); RaisePropertyChanged("warningFalg");
            }
        }

        public string warningInfo { get; set; }
    }
}
