namespace OLBUICustomControlLibrary
{
    /// <summary>
    /// ViewDelete is explicitly zero, so it is also the default of an unset PopupStyle. The later
    /// values follow declaration order.
    /// </summary>
    public enum PopupStyle
    {
        /// <summary>
        /// all arrow "View" and "Delete"
        /// </summary>
        ViewDelete = 0,
        /// <summary>
        /// all arrow "Edit" and "Delete"
        /// </summary>
        EditDelete,
        /// <summary>
        /// only "Delete" option
        /// </summary>
        DeleteOnly,
        /// <summary>
        /// only "Payment Inquiry"
        /// </summary>
        PaymentInquiry,
        /// <summary>
        /// only "Payment Cancellation"
        /// </summary>
        PaymentCancellation
    }
}
