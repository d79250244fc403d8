/*
 * Builds provider lists for the current visit from the caret-delimited lines of the provider RPC,
 * using the static VCInit session and EncounterManagement.CurrentVisitString. Both methods return
 * an empty list when no current visit string is set. GetProviders returns labelled display
 * strings. GetAllProviders returns ProviderViewModel objects, adds entries from a second
 * per-patient RPC, and marks repeated names with trailing periods.
 */
using CALTANIX.ViewModel;
using FENLEVEL.VC.Common;
using System.Collections;
using System.Collections.Generic;
using System;
using static CALTANIX.Keys;

namespace CALTANIX.Service
{
  public static class StaticRpcCalls
  {
    public static List<string> GetProviders()
    {
      var providerList = new List<string>();
      var logger = new ArrayList();
      if (!string.IsNullOrEmpty(EncounterManagement.CurrentVisitString))
      {
        VCInit.CallRPCList("BEHOENCX GETPRV",logger,
                           VCInit.VCPatient().Handle, EncounterManagement.CurrentVisitString);

      }
      else
        return providerList;

      if (logger.Count > 0)
      {
        foreach (string line in logger)
        {
          var input = line.Split('^');
          if (input.Length > 1)
          {
            // A third field of "1" marks the visit provider; any other value, or a missing third
            // field, is labelled secondary.
            bool visitProvider = input.Length > 2 && input[2] == "1";
            if (visitProvider)
            {
              providerList.Add("Visit Provider: " + input[1]);
            }
            else
            {
              providerList.Add("Secondary Provider: " + input[1]);
            }
          }
        }
      }

      // Sorting and then reversing gives descending order, so "Visit Provider" lines come before
      // "Secondary Provider" lines because V sorts after S.
      providerList.Sort();
      providerList.Reverse();
      return providerList;
    }

    public static List<ProviderViewModel> GetAllProviders()
    {

      var providerList = new List<ProviderViewModel>();
      var logger = new ArrayList();
      if (!string.IsNullOrEmpty(EncounterManagement.CurrentVisitString))
      {
        VCInit.CallRPCList("BEHOENCX GETPRV", logger,
                           VCInit.VCPatient().Handle, EncounterManagement.CurrentVisitString);

        
      }
      else
        return providerList;

      if (logger.Count > 0)
      {
        foreach (string line in logger)
        {
          var input = line.Split('^');
          if (input.Length > 1)
          {
            // The name field is expected as "Last,First"; name[1] needs a comma to be present.
            string[] name = input[1].Split(',');

            bool visitProvider = input.Length > 2 && input[2] == "1";
            if (visitProvider)
            {
              providerList.Add(new ProviderViewModel{FirstName=name[1],LastName = name[0],ProviderType="Visit Provider:"});
            }
            else
            {
              providerList.Add(new ProviderViewModel { FirstName = name[1], LastName = name[0], ProviderType = "Secondary Provider:" });
            }
          }
        }
      }
      
      
       logger = new ArrayList();

      // The second RPC runs for the patient regardless of the first; its first caret field plus a
      // colon becomes the provider type.
      VCInit.CallRPCList("BEHOPTPC GETBDP", logger,
                          VCInit.VCPatient().Handle);

       
      foreach (object line in logger)
      {

        string[] input = line.ToString().Split('^');
        if (input.Length > 1)
        {
          string[] name = input[1].Split(',');
         
          providerList.Add(new ProviderViewModel(){FirstName=name[1],LastName = name[0],ProviderType=input[0]+":"});
        }
      }



      // For each entry, the k-th entry sharing its first and last name gets k-1 periods added to
      // LastName, and later passes compare the altered names. For example, three entries with last
      // name Smith become Smith, Smith. and Smith..
      foreach (var currentList in providerList)
      {
        var currentFname = currentList.FirstName;
        var currentLname = currentList.LastName;
        var counter = 0;
        foreach (var checkList in providerList)
        {
          if (checkList.FirstName == currentFname && checkList.LastName == currentLname)
          {
            counter++;
            if (counter > 1)
            {
              for (int i = 1; i < counter; i++)
              {
                checkList.LastName = checkList.LastName + ".";
              }
            }
          }
        }
      }

      return providerList;
    }

  }
}
