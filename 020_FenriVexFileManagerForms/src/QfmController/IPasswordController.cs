using QfmModel;

namespace QfmController.ControllerInterface
{
    /// <summary>
    /// What the edit-passwords dialog asks of the file manager: a client's logins from the vault, masking, and saving.
    /// </summary>
    public interface IPasswordController
    {
        Vault.ClientEntry CurrentClient { get; }

        FileLoginInfoBindingList CreateFilesBindingInfo(Client client);

        string MaskString(string text);

        bool IsMaskedString(string text);

        void SaveChangedInfo(Vault.ClientEntry clientEntry, FileLoginInfoBindingList files);
    }
}
