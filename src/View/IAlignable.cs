/*
 * Exposes a settable integer array of alignment values.
 */
namespace DorveRix.ZaldaTor.View
{
    public interface IAlignable
    {
        int[] AlignmentValues { get; set; }

    }
}
