/*
 * Account data for a user. MenuName and FullName build the same string: Name and SurName joined by
 * one space.
 */
using RennoVik.Core.Entities;

namespace RennoVik.App.Domain.Account
{
  public class User
  {
    public int UserId { get; set; }
    public string Name { get; set; }
    public string SurName { get; set; }
    public string Email { get; set; }
    public int NotificationBell { get; set; }
    public int NotificationItems { get; set; }
    public Unit SelectedUnit { get; set; }
    /// <summary>
    /// With Name "X" and SurName null the result is "X " with a trailing space, because
    /// interpolation renders null as empty.
    /// </summary>
    public string MenuName => $"{Name} {SurName}";
    public string FullName => $"{Name} {SurName}";
  }
}
