namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// Implementers get a callback before a request is submitted.
    /// </summary>
    public interface PreSubmitUpdate
    {
        void PreSubmitUpdate();
    }
}
