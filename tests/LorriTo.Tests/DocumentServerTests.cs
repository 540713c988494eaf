/*
 * Checks two copies of the connectToDocuWare helper, imported under the aliases StaplerMethods and
 * NMMethods. It also checks NMMethods' dialog lookup and condition conversion, all against a
 * TestStore that holds one user and one organization. Each test creates and disposes its own
 * store, so nothing carries over between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DocuWare.Platform.ServerClient;
using DocuWare.Services.Http.Client;
using Xunit;
using NMMethods = LorriTo.REST.NM.DWMethods.DWMethods;
using StaplerMethods = LorriTo.REST.DocuWareMethods.DWMethods;

namespace LorriTo.Tests
{
    /// <summary>The project's own connection and query helpers (010, 016) against a store the test writes.</summary>
    public class DocumentServerTests
    {
        private static TestStore Store() => new TestStore().User("clerk", "s3cret").Organization("Org");

        [Fact]
        public void StaplerHelperConnectsWithGoodPasswordAndRefusesWrongOne()
        {
            using (Store())
            {
                // A good login lists exactly the one organization, named Org.
                Assert.Equal("Org", StaplerMethods.connectToDocuWare("s3cret", "clerk", "http://localhost", "Org", false).Organizations.Single().Name);
                // Throws<Exception> matches the exact type Exception, not a subclass. The server's
                // 401 has to arrive as the InnerException, an HttpClientRequestException.
                var e = Assert.Throws<Exception>(() => StaplerMethods.connectToDocuWare("wrong", "clerk", "http://localhost", "", false));
                Assert.Equal(HttpStatusCode.Unauthorized, Assert.IsType<HttpClientRequestException>(e.InnerException).StatusCode);
            }
        }

        [Fact]
        public void NotificationHelperConnectsWithGoodPasswordAndRefusesWrongOne()
        {
            using (Store())
            {
                // Swaps the organization arguments of the previous test: the good login passes an
                // empty organization and the wrong one passes Org. The result is the same either
                // way.
                Assert.Equal("Org", NMMethods.connectToDocuWare("s3cret", "clerk", "http://localhost", "", false).Organizations.Single().Name);
                var e = Assert.Throws<Exception>(() => NMMethods.connectToDocuWare("wrong", "clerk", "http://localhost", "Org", false));
                Assert.Equal(HttpStatusCode.Unauthorized, Assert.IsType<HttpClientRequestException>(e.InnerException).StatusCode);
            }
        }

        [Fact]
        public void SearchWithDaysBackCriterionFindsOnlyRecentDocuments()
        {
            using (var store = Store())
            {
                string cab = store.Cabinet("Invoices", "COMPANY", "DATE:Date");
                string dlg = store.Dialog(cab, DialogTypes.Search, "COMPANY", "DATE");
                // Only this document meets both conditions. The one dated 30 days back falls
                // outside the 7-day window, and today's document fails the COMPANY condition.
                int recent = store.Document(cab, "COMPANY=Acme", "DATE=" + DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"));
                store.Document(cab, "COMPANY=Acme", "DATE=" + DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"));
                store.Document(cab, "COMPANY=Other", "DATE=" + DateTime.Today.ToString("yyyy-MM-dd"));

                var conn = NMMethods.connectToDocuWare("s3cret", "clerk", "http://localhost", "Org", false);
                var dialog = NMMethods.getDialogFromId(conn.GetFileCabinet(cab).GetFileCabinetFromSelfRelation(), dlg);
                var conditions = NMMethods.ConvertExpressionConditions(new List<DialogExpressionCondition>
                {
                    DialogExpressionCondition.Create("COMPANY", "ac*"),
                    new DialogExpressionCondition { DBName = "DATE", Value = new List<string> { "7", null, null } },
                });
                var result = dialog.Query.PostToDialogExpressionRelationForDocumentsQueryResult(new DialogExpression { Condition = conditions, Count = 500 });

                // The ids are compared in order, so exactly one document, the recent one, may come
                // back.
                Assert.Equal(new[] { recent }, result.Items.Select(d => d.Id));
            }
        }
    }
}
