; Stand-in for ananzi's normal AI (ai1)
