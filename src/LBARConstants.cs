// Imported by LBARObject; it holds nothing yet.
namespace LBARConstants
{
}
