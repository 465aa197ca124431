namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    /// <summary>
    /// Represents a delegate which is invoked when an invitation to the local player is received.
    /// </summary>
    /// <param name="invitation">The invitation that was received.</param>
    /// <param name="shouldAutoAccept">If true, the invitation should be auto-accepted.</param>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    /// <summary>
    /// Represents a delegate that encrypts or decrypts a block of bytes.
    /// </summary>
    /// <param name="encrypt">Whether bytes should be encrypted.</param>
    /// <param name="data">Data to be encrypted or decrypted.</param>
    /// <returns>Encrypted/decrypted results.</returns>
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
