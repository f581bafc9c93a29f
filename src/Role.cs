/*
 * Guest is 0, User 1, Manager 3 and Admin 4, which leaves 2 unnamed.
 */
namespace calsalia.com.client;

public enum Role {
    Guest,
    User,
    Manager = 3,
    Admin = 4
}
