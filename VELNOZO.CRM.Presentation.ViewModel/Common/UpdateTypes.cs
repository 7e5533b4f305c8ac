namespace VELNOZO.CRM.Presentation.ViewModel.Common
{
    /// <summary>
    /// What a production update sets for an area (or all areas): art in, proof, sign-off, or all three.
    /// </summary>
    public enum UpdateTypes
    {
        ArtIn,
        Proof,
        SignOff,
        All
    }
}
