/*
 * Declares a callback type that takes one IntegrationArgs value and returns nothing.
 */
namespace Battlehub.Integration
{
    public delegate void IntegrationHandler(IntegrationArgs args);
}
