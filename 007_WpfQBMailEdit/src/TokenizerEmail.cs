namespace WpfQBMailEdit
{
    /// <summary>
    /// One e-mail address token of the editor's address box. Only active tokens go back into the address string
    /// (MultipleCustomerContactHelper.FormStringFromTokens).
    /// </summary>
    public class TokenizerEmail
    {
        public TokenizerEmail(string email, bool isActive, bool isValid)
        {
            Email = email;
            IsActive = isActive;
            IsValid = isValid;
        }

        public string Email { get; set; }

        public bool IsActive { get; set; }

        /// <summary>Whether the caller took the text for an address (addTokens passes true for every token it adds).</summary>
        public bool IsValid { get; private set; }
    }
}
