/*
 * Plain data row with a selection flag and holder fields; every value except the SelectedRow bool
 * is text and starts as null.
 */
namespace SolnoLor.Business.DTO.Common
{
    public class ComGetPrintInfoDTO
    {
        public bool SelectedRow { get; set; }

        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public string a_b_distinguish { get; set; }

        public string min_security_account { get; set; }
        public string holding_cnt { get; set; }


    }
}
