/*
 * A single string name and value pair with no logic.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class applicationInfoEntity
    {
        public string field_name { get; set; }

        public string field_value { get; set; }
    }
}
