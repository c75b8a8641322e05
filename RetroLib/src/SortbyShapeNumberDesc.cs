/*
 * Orders clusters by shapenumber, largest first; LoadClusters uses it to sort the cluster list.
 */
using System;
using System.Collections;
using System.Windows.Forms;


namespace RetroLib
{
public class  SortbyShapeNumberDesc: IComparer  
   {   
      int IComparer.Compare( Object x, Object y )  
      {  
          return((( Cluster )y).shapenumber - (( Cluster )x).shapenumber);     
      }     
   }
}
