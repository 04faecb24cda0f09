/*
 * A plain data record of a car's id, brand, owner, coordinates and timestamp.
 */
using System;

public class CarTracking
{
    public int CarId { get; set; }
    public string Brand { get; set; }
    public string OwnerName { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public DateTime Timetamp { get; set; }
}
