using System;

namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// Data transfer object that defines a fact.
    /// </summary>
    public class FactDefinition
    {
        #region Public Properties

        public string IdentifierName { get; private set; }

        public string IdentifierDescription { get; private set; }

        public string IdentifierGroup { get; private set; }

        public string SourceTypeName { get; private set; }

        public string SourceTypeContext { get; private set; }

        public string Query { get; private set; }

        /// <summary>
        /// A fact about the company's clients (group QBClientInfo): evaluated on every run and never stored in the
        /// database.
        /// </summary>
        public bool IsQBClientInfo
        {
            get { return string.Equals(IdentifierGroup, "QBClientInfo", StringComparison.OrdinalIgnoreCase); }
        }

        #endregion // Public Properties

        #region Public Constructors

        /// <summary>
        /// Description and group default to empty strings, while context and query default to null.
        /// </summary>
        public FactDefinition(string identifierName, string sourceTypeName)
            : this(identifierName, sourceTypeName, string.Empty, string.Empty, null, null)
        {
            // The chained constructor runs before this body, so the fields are already assigned
            // when these checks run. A throw still prevents the caller from receiving the
            // instance.
            if (identifierName == null)
            {
                throw new ArgumentNullException("identifierName", "Parameter identifier cannot be null");
            }
            if (sourceTypeName == null)
            {
                throw new ArgumentNullException("sourceTypeName", "Parameter sourceType cannot be null");
            }
        }

        /// <summary>
        /// Context and query are left null.
        /// </summary>
        public FactDefinition(string identifierName, string sourceTypeName, string identifierDescription,
            string identifierGroup)
            : this(identifierName, sourceTypeName, identifierDescription, identifierGroup, null, null)
        {
            if (identifierName == null)
            {
                throw new ArgumentNullException("identifierName", "Parameter identifier cannot be null");
            }
            if (sourceTypeName == null)
            {
                throw new ArgumentNullException("sourceTypeName", "Parameter sourceType cannot be null");
            }
        }

        /// <summary>
        /// Parameters here share the property names, so this. is required below to assign the
        /// properties rather than the parameters. This overload performs no null checks, so any
        /// argument may be null.
        /// </summary>
        public FactDefinition(string identifierName, string sourceTypeName, string IdentifierDescription,
             string IdentifierGroup, string SourceTypeContext, string query)
        {
            IdentifierName = identifierName;
            SourceTypeName = sourceTypeName;
            this.IdentifierDescription = IdentifierDescription;
            this.IdentifierGroup = IdentifierGroup;
            this.SourceTypeContext = SourceTypeContext;
            Query = query;
        }

        #endregion // Public Constructors

        #region Public Methods

        /// <summary>
        /// string.Format renders null fields as empty text, so this never throws on unset members.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Identifier:{0} Description:{1} Group:{2} SourceTypeName:{3} SourceContext:{4} Query:{5}",
                IdentifierName, IdentifierDescription, IdentifierGroup, SourceTypeName, SourceTypeContext, Query);
        }

        /// <summary>
        /// The fact's key in the database: "Context_Identifier", or just the identifier when there is no context;
        /// any dots become underscores, e.g. "A.b" with context "Ctx" gives "Ctx_A_b".
        /// </summary>
        public string GetPersistedFactName()
        {
            string factKey = string.IsNullOrEmpty(SourceTypeContext)
                    ? IdentifierName
                    : SourceTypeContext + "_" + IdentifierName;
            return factKey.Replace('.', '_');
        }
        #endregion // Public Methods
    }
}
