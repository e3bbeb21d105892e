/*
 * Declares a DTO type with no members.
 */
namespace SolnoLor.Business.DTO.MTGProgress
{
    public class MTGProgressUploadAttendDelegateVoucherDTO
    {
    }
}
