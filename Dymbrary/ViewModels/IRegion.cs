/*
 * Empty marker type for the screen view models that an AbstractContainer holds as regions.
 */
namespace Dymbrary.ViewModels
{
    public interface IRegion
    {
    }
}
