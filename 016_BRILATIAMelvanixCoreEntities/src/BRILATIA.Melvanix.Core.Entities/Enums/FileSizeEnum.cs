/*
 * Three size steps for height and width. Each height member has the same underlying value as its
 * matching width member.
 */
namespace BRILATIA.Melvanix.Core.Entities.Enums
{
    public enum FileSizeEnum
    {
        HeightSmall = 512,
        HeightMedium = 1024,
        HeightLarge = 2048,
        WidthSmall = 512,
        WidthMedium = 1024,
        WidthLarge = 2048
    }
}
