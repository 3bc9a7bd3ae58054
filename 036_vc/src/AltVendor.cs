/*
 * Declares the same assembly-level attribute twice, in sibling namespaces bd and au, each taking
 * one namespace name, with missing-documentation warning 1591 suppressed around both.
 */
#pragma warning disable 1591

namespace vc {
    namespace cppcli {
        namespace attributes {
            namespace bd {
                /// <summary>
                /// AllowMultiple lets one assembly carry several of these attributes, one per name.
                /// </summary>
                [global::System.AttributeUsage(global::System.AttributeTargets.Assembly, AllowMultiple = true)]
                internal class CppInlineNamespaceAttribute : global::System.Attribute {
                    /// <summary>
                    /// The name is not stored, so it can be read back only from the attribute's
                    /// constructor arguments in metadata.
                    /// </summary>
                    public CppInlineNamespaceAttribute(string namespaceName) { }
                }
            }
        }
    }
}
namespace vc {
    namespace cppcli {
        namespace attributes {
            namespace au {
                [global::System.AttributeUsage(global::System.AttributeTargets.Assembly, AllowMultiple = true)]
                internal class CppInlineNamespaceAttribute : global::System.Attribute {
                    public CppInlineNamespaceAttribute(string namespaceName) { }
                }
            }
        }
    }
}
#pragma warning restore 1591
