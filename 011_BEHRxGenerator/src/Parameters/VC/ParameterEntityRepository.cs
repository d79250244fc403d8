/*
 * Supplies a loader for each parameter level that fetches entity rows over RPC and turns them into
 * items for a paged list. The constructor fills a map with a location loader and a division
 * loader, and GetLoader looks the level up in that map. Both loaders feed raw result lines into
 * GetEntitiesFromRpcResults, which parses them and puts them in the requested direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BEHRxGenerator.VC;
using SELNONEX;
using Medsphere.LongList;
using EnumerableFixer;

namespace BEHRxGenerator.Parameters.VC
{
  internal class ParameterEntityRepository : IParameterEntityRepository
  {
    private readonly ICSS_Session _session;

    public Func<string, Direction, IEnumerable<IItem>> GetLoader(ParameterLevel level)
    {
      return _cbMap.GetOrDefault(level);
    }

    readonly Dictionary<ParameterLevel, Func<string, Direction, IEnumerable<IItem>>> _cbMap =   
      new Dictionary<ParameterLevel, Func<string, Direction, IEnumerable<IItem>>>();

    public ParameterEntityRepository(ICSS_Session session)
    {
      _session = session;

      _cbMap[ParameterLevel.Location] = GetLocations;
      _cbMap[ParameterLevel.Division] = GetUserDivisions;
    }

    IEnumerable<IItem> GetLocations(string s, Direction dir)
    {
      // The direction is sent to the RPC as 1 for forward and -1 for backward, together with the
      // search text.
      return GetEntitiesFromRpcResults(_session.CallRpcIList("BEHORXF1 HOSPLOC", s, dir == Direction.Forward ? 1 : -1 ), dir);
    }

    IEnumerable<IItem> GetUserDivisions(string s, Direction dir)
    {
      // Divisions come back as one unpaged list, so only the first forward request with empty text
      // gets them; any other request returns an empty array.
      if (!string.IsNullOrEmpty(s) || dir != Direction.Forward) return new IItem[0];

      // Skip(1) drops the first line of the RPC result before parsing.
      return GetEntitiesFromRpcResults(_session.CallRpcIList("CIANBRPC DIVGET").Skip(1), dir);
    }

    IEnumerable<IItem> GetEntitiesFromRpcResults(IEnumerable<string> results, Direction dir)
    {
      // A line such as "12^Main Clinic" becomes Item("12", "Main Clinic"). Empty lines and lines
      // with no '^' are dropped, and fields past the second are ignored.
      IEnumerable<IItem> items = results
        .Where(s => !string.IsNullOrEmpty(s))
        .Select(s => s.Split('^'))
        .Where(strs => strs.Length >= 2)
        .Select(strs => new Item(strs[0], strs[1]));

      // Backward pages are reversed.
      if (dir == Direction.Backward) items = items.Reverse();

      return items;
    }
  }
}
