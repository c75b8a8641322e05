/*
 * Orders clusters by shapenumber, smallest first, by returning the difference of the counts.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace RetroLib
{
public class SortbyShapeNumberAsc : IComparer 
   {     
      int IComparer.Compare( Object x, Object y )  
      {  
          return((( Cluster )x).shapenumber - (( Cluster )y).shapenumber);     
      }  
   }
}
