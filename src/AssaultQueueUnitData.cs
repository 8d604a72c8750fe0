/*
 * One queued assault unit; the queue rewrites index on every rebuild.
 */
namespace Game {
  public class AssaultQueueUnitData {
    public int index;
    public ResourceSet cost;
    public UnitSpec unitSpec;
    public ElementalTypeSpec elementalType;
  }
}
