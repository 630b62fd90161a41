/*
 * Adds no fluent rules, so EF conventions alone map TrainingProduct.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  public class TrainingProductConfiguration: EntityTypeConfiguration<TrainingProduct>
  {
    public TrainingProductConfiguration()
    {
    }
  }
}
