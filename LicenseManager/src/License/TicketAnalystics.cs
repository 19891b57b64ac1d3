/*
 * Declares an empty class with no members.
 */
using License.WibuLcGatewayApi;

namespace License
{
    public class TicketAnalystics
    {
         
    }
}
