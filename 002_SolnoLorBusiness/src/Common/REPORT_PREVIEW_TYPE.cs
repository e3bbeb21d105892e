/*
 * Lists the report kinds that can be previewed, blank or filled vote and sign tables.
 */
using CrystalDecisions.Shared;
using System.Data.SQLite;

namespace SolnoLor.Business.Common
{
    public enum REPORT_PREVIEW_TYPE
    {
        VOTE_TABLE_BLANK,
        VOTE_TABLE,
        SIGN_TABLE_BLANK,
        SIGN_TABLE,
        DIRECTORS_SIGN_TABLE
    }
}
