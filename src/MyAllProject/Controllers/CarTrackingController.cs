/*
 * Keeps car tracking entries in one static list shared by every request and serves create, read,
 * update and delete under api/CarTracking. Each action locks that list before touching it, and
 * entries are found by the first match on CarId. The server sets Timetamp to UTC now on add and
 * update, replacing any client value.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MyAllProject.Controllers
{
    [Route("api/[controller]")] // -> default ist immer die URL/API/-> controller name
    [ApiController]
    public class CarTrackingController : ControllerBase
    {
        // In-memory storage for demonstration purpose, data model in memory list
        private static List<CarTracking> _trackingData = new List<CarTracking>();

        // 1. Get all Tracking Data
        [HttpGet]
        public ActionResult<IEnumerable<CarTracking>> GetAllTracking()
        {
            // ToList hands out a copy, so the response is serialized after the lock is released
            // without enumerating the shared list while another request changes it.
            lock (_trackingData)
                return Ok(_trackingData.ToList());
        }

        // 2. Get Tracking by Car ID
        [HttpGet("{CarId}")] //-> controller + route = URL also dann API/CarTracking/5
        public ActionResult<CarTracking> GetTrackingByCarID(int CarId)
        {
            lock (_trackingData)
            {
                var track = _trackingData.FirstOrDefault(t => t.CarId == CarId);
                if (track == null)
                    return NotFound("Tracking not found");
                return Ok(track);
            }
        }

        // 3. Send Tracking Position
        [HttpPost]
        public ActionResult AddTracking([FromBody] CarTracking tracking)
        {
            tracking.Timetamp = DateTime.UtcNow;
            lock (_trackingData)
                _trackingData.Add(tracking);
            // The anonymous CarId fills the {CarId} route of GetTrackingByCarID, giving a Location
            // such as api/CarTracking/5. Nothing checks for an existing entry with that CarId, so
            // a second one is stored while lookups keep finding the first.
            return CreatedAtAction(nameof(GetTrackingByCarID), new { tracking.CarId }, tracking);
        }

        // 4. Update Tracking by Car ID
        [HttpPut("{carId}")]
        public ActionResult UpdateTracking(int carId, [FromBody] CarTracking updatedTracking)
        {
            lock (_trackingData)
            {
                var track = _trackingData.FirstOrDefault(t => t.CarId == carId);
                if (track == null)
                    return NotFound("Data not found");


                // CarId is not copied from the body, so the entry keeps the id taken from the URL.
                track.Brand = updatedTracking.Brand;
                track.OwnerName = updatedTracking.OwnerName;
                track.Latitude = updatedTracking.Latitude;
                track.Longitude = updatedTracking.Longitude;
                track.Timetamp = DateTime.UtcNow;

                return Ok(track);
            }

        }

        // 5. Delete Tracking entry
        [HttpDelete]
        public ActionResult DeleteTracking(int carId)
        {
            // With no route template, carId binds from the query string, e.g. DELETE
            // api/CarTracking?carId=5, and only the first matching entry is removed.
            lock (_trackingData)
            {
                var trackData = _trackingData.FirstOrDefault(t => t.CarId == carId);
                if (trackData == null)
                    return NotFound("Data not found");

                _trackingData.Remove(trackData);
                return NoContent();
            }
        }

    }
}
