// Stand-in for the argument type of the vendored Battlehub IntegrationHandler delegate; nothing
// reads a member of it.
namespace Battlehub.Integration
{
    public class IntegrationArgs { }
}
