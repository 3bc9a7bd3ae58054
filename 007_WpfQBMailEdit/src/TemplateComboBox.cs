/*
 * Holds one email template's name, display name, subject and body as plain settable properties.
 */
namespace WpfQBMailEdit
{
    public class TemplateComboBox
    {
        public string TemplateName { get; set; }
        public string TemplateDisplayName { get; set; }
        public string Subject { get; set; }
        public string BodyText { get; set; }
    }
}
