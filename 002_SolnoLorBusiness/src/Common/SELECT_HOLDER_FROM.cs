/*
 * Names the sources from which a holder selection can come.
 */
using SolnoLor.Business.Common.ComWaitting;

namespace SolnoLor.Business.Common
{
    public enum SELECT_HOLDER_FROM
    {
        Avoid_voter, Attend_holder_no, Attend_holder_finish, Live_sign, Not_min_holder
    }
}
