/*
 * Orders clusters by confidence_rate, highest first, for ArrayList.Sort. Equal rates compare as 0,
 * and the difference is tested by sign rather than cast to int.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace RetroLib
{
public class SortbyConfidenceRateDesc : IComparer 
   {     
      int IComparer.Compare( Object x, Object y )  
      {  
          if(((( Cluster )x).confidence_rate - (( Cluster )y).confidence_rate) > 0)
             return -1;
          else
          {
          if(((( Cluster )x).confidence_rate - (( Cluster )y).confidence_rate)<0)
              return 1;
          else
              return 0;
          }
      }  
   }
}
