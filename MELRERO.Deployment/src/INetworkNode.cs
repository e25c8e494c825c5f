/*
 * Exposes a node name for a type that stands for a network node.
 */
namespace MELRERO.Deployment;

public interface INetworkNode
{
    string NodeName { get; }
}
