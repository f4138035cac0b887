/*
 * Holds the list of cloud parameters for one equipment type; Clone builds a new instance around
 * the same list reference, so both copies share it.
 */
using System;
using System.Collections.Generic;
using PrivoNo.Parameters;

namespace PrivoNo.Equipment
{
  public class EquipmentType : ICloneable
  {
    public List<CloudParameters> Parameters
    {
      get { return _Parameters; }
    }

    private List<CloudParameters> _Parameters = new List<CloudParameters>();

    public EquipmentType(List<CloudParameters> parameters)
    {
      _Parameters = parameters;
    }

    public object Clone()
    {
      return new EquipmentType(_Parameters);
    }
  }
}
