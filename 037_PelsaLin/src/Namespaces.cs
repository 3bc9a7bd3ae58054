// Namespaces of other components of the program that the first commit's files name only in using directives; they
// are declared here so those directives compile. Nothing in them is used.
namespace Sage.DalreZo.CommonUtilities.Log4Net { }
namespace Sage.DalreZo.CoreBusinessComponent { }
namespace Sage.DalreZo.LedgerBusinessComponent { }
namespace Sage.DalreZo.AliasesManagement { }
namespace Sage.DalreZo.DalreZoCOMServer { }
namespace Sage.DalreZo.DalreZoSchemas { }
namespace Sage.DalreZo.RootFrame.Interface { }
namespace Sage.DalreZo.OLBAnalytics { }
namespace Sage.DalreZo.Utilities { }
namespace OLB_Aliases.Admin { }
namespace OLB_AliasesMgmt { }
namespace OLBAliasesMgmt { }
namespace FenriVex.Shared.Resources { }
namespace Intuit.Ipp.AnywhereIntegration.QBOService { }
namespace CustomerCenterClient { }
namespace OLBCustomerCentralClient { }
namespace OLB_Center { }
namespace OLBDataService { }
